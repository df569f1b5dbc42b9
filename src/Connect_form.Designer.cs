namespace RotameterTools
{
    partial class Connect_form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_Port = new System.Windows.Forms.Label();
            this.comboBox_Port = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label_Info = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_Port
            // 
            this.label_Port.Location = new System.Drawing.Point(12, 15);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new System.Drawing.Size(50, 18);
            this.label_Port.Text = "Порт:";
            // 
            // comboBox_Port
            // 
            this.comboBox_Port.Location = new System.Drawing.Point(66, 12);
            this.comboBox_Port.Name = "comboBox_Port";
            this.comboBox_Port.Size = new System.Drawing.Size(220, 21);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::RotameterTools.Properties.Resources.switch_off;
            this.pictureBox1.Location = new System.Drawing.Point(300, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label_Info
            // 
            this.label_Info.Location = new System.Drawing.Point(12, 50);
            this.label_Info.Name = "label_Info";
            this.label_Info.Size = new System.Drawing.Size(360, 200);
            // 
            // Connect_form
            // 
            this.ClientSize = new System.Drawing.Size(380, 260);
            this.Controls.Add(this.label_Port);
            this.Controls.Add(this.comboBox_Port);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_Info);
            this.Name = "Connect_form";
            this.Text = "Подключение";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Connect_form_FormClosing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label_Port;
        public System.Windows.Forms.ComboBox comboBox_Port;
        public System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Label label_Info;
    }
}
