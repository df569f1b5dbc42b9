namespace RotameterTools
{
    partial class MainForm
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem_Connect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Device = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Read = new System.Windows.Forms.ToolStripMenuItem();
            this.richTextBox_Terminal = new System.Windows.Forms.RichTextBox();
            this.panel_Status = new System.Windows.Forms.Panel();
            this.pictureBox_Connect = new System.Windows.Forms.PictureBox();
            this.label_Status = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button_StopProcess = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.panel_Status.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Connect,
            this.toolStripMenuItem_Device,
            this.toolStripMenuItem_Setting,
            this.toolStripMenuItem_Read});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // toolStripMenuItem_Connect
            // 
            this.toolStripMenuItem_Connect.Name = "toolStripMenuItem_Connect";
            this.toolStripMenuItem_Connect.Text = "Подключение";
            this.toolStripMenuItem_Connect.Click += new System.EventHandler(this.toolStripMenuItem_Connect_Click);
            // 
            // toolStripMenuItem_Device
            // 
            this.toolStripMenuItem_Device.Enabled = false;
            this.toolStripMenuItem_Device.Name = "toolStripMenuItem_Device";
            this.toolStripMenuItem_Device.Text = "Прибор";
            this.toolStripMenuItem_Device.Click += new System.EventHandler(this.toolStripMenuItem_Device_Click);
            // 
            // toolStripMenuItem_Setting
            // 
            this.toolStripMenuItem_Setting.Enabled = false;
            this.toolStripMenuItem_Setting.Name = "toolStripMenuItem_Setting";
            this.toolStripMenuItem_Setting.Text = "Настройки";
            this.toolStripMenuItem_Setting.Click += new System.EventHandler(this.toolStripMenuItem_Setting_Click);
            // 
            // toolStripMenuItem_Read
            // 
            this.toolStripMenuItem_Read.Enabled = false;
            this.toolStripMenuItem_Read.Name = "toolStripMenuItem_Read";
            this.toolStripMenuItem_Read.Text = "Прочитать прибор";
            this.toolStripMenuItem_Read.Click += new System.EventHandler(this.toolStripMenuItem_Read_Click);
            // 
            // richTextBox_Terminal
            // 
            this.richTextBox_Terminal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox_Terminal.Name = "richTextBox_Terminal";
            this.richTextBox_Terminal.ReadOnly = true;
            // 
            // panel_Status
            // 
            this.panel_Status.Controls.Add(this.pictureBox_Connect);
            this.panel_Status.Controls.Add(this.label_Status);
            this.panel_Status.Controls.Add(this.progressBar1);
            this.panel_Status.Controls.Add(this.button_StopProcess);
            this.panel_Status.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Status.Name = "panel_Status";
            this.panel_Status.Size = new System.Drawing.Size(600, 32);
            // 
            // pictureBox_Connect
            // 
            this.pictureBox_Connect.Image = global::RotameterTools.Properties.Resources.switch_off;
            this.pictureBox_Connect.Location = new System.Drawing.Point(4, 4);
            this.pictureBox_Connect.Name = "pictureBox_Connect";
            this.pictureBox_Connect.Size = new System.Drawing.Size(48, 24);
            this.pictureBox_Connect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label_Status
            // 
            this.label_Status.Location = new System.Drawing.Point(60, 8);
            this.label_Status.Name = "label_Status";
            this.label_Status.Size = new System.Drawing.Size(230, 18);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(296, 6);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(200, 20);
            this.progressBar1.Visible = false;
            // 
            // button_StopProcess
            // 
            this.button_StopProcess.Location = new System.Drawing.Point(504, 4);
            this.button_StopProcess.Name = "button_StopProcess";
            this.button_StopProcess.Size = new System.Drawing.Size(90, 24);
            this.button_StopProcess.Text = "Стоп";
            this.button_StopProcess.Visible = false;
            this.button_StopProcess.Click += new System.EventHandler(this.button_StopProcess_Click);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.richTextBox_Terminal);
            this.Controls.Add(this.panel_Status);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "RotameterTools";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel_Status.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Connect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Device;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Setting;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Read;
        public System.Windows.Forms.RichTextBox richTextBox_Terminal;
        private System.Windows.Forms.Panel panel_Status;
        private System.Windows.Forms.PictureBox pictureBox_Connect;
        public System.Windows.Forms.Label label_Status;
        public System.Windows.Forms.ProgressBar progressBar1;
        public System.Windows.Forms.Button button_StopProcess;
    }
}
