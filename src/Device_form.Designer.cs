namespace RotameterTools
{
    partial class Device_form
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
            this.components = new System.ComponentModel.Container();
            this.checkBox_ReadingDevice = new System.Windows.Forms.CheckBox();
            this.timer_Reading = new System.Windows.Forms.Timer(this.components);
            this.label_FlowName = new System.Windows.Forms.Label();
            this.label_Flow = new System.Windows.Forms.Label();
            this.comboBox_FlowUnit = new System.Windows.Forms.ComboBox();
            this.label_VolumeName = new System.Windows.Forms.Label();
            this.label_Volume = new System.Windows.Forms.Label();
            this.comboBox_VolumeUnit = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // checkBox_ReadingDevice
            // 
            this.checkBox_ReadingDevice.Location = new System.Drawing.Point(12, 12);
            this.checkBox_ReadingDevice.Name = "checkBox_ReadingDevice";
            this.checkBox_ReadingDevice.Size = new System.Drawing.Size(200, 20);
            this.checkBox_ReadingDevice.Text = "Опрос прибора";
            this.checkBox_ReadingDevice.CheckedChanged += new System.EventHandler(this.checkBox_ReadingDevice_CheckedChanged);
            // 
            // timer_Reading
            // 
            this.timer_Reading.Interval = 1000;
            this.timer_Reading.Tick += new System.EventHandler(this.timer_Reading_Tick);
            // 
            // label_FlowName
            // 
            this.label_FlowName.Location = new System.Drawing.Point(12, 48);
            this.label_FlowName.Name = "label_FlowName";
            this.label_FlowName.Size = new System.Drawing.Size(70, 20);
            this.label_FlowName.Text = "Расход:";
            // 
            // label_Flow
            // 
            this.label_Flow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label_Flow.Location = new System.Drawing.Point(86, 46);
            this.label_Flow.Name = "label_Flow";
            this.label_Flow.Size = new System.Drawing.Size(130, 24);
            this.label_Flow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_FlowUnit
            // 
            this.comboBox_FlowUnit.DisplayMember = "Text";
            this.comboBox_FlowUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_FlowUnit.Location = new System.Drawing.Point(224, 46);
            this.comboBox_FlowUnit.Name = "comboBox_FlowUnit";
            this.comboBox_FlowUnit.Size = new System.Drawing.Size(90, 21);
            this.comboBox_FlowUnit.ValueMember = "Id";
            this.comboBox_FlowUnit.SelectedIndexChanged += new System.EventHandler(this.comboBox_Unit_SelectedIndexChanged);
            // 
            // label_VolumeName
            // 
            this.label_VolumeName.Location = new System.Drawing.Point(12, 84);
            this.label_VolumeName.Name = "label_VolumeName";
            this.label_VolumeName.Size = new System.Drawing.Size(70, 20);
            this.label_VolumeName.Text = "Объем:";
            // 
            // label_Volume
            // 
            this.label_Volume.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label_Volume.Location = new System.Drawing.Point(86, 82);
            this.label_Volume.Name = "label_Volume";
            this.label_Volume.Size = new System.Drawing.Size(130, 24);
            this.label_Volume.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_VolumeUnit
            // 
            this.comboBox_VolumeUnit.DisplayMember = "Text";
            this.comboBox_VolumeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_VolumeUnit.Location = new System.Drawing.Point(224, 82);
            this.comboBox_VolumeUnit.Name = "comboBox_VolumeUnit";
            this.comboBox_VolumeUnit.Size = new System.Drawing.Size(90, 21);
            this.comboBox_VolumeUnit.ValueMember = "Id";
            this.comboBox_VolumeUnit.SelectedIndexChanged += new System.EventHandler(this.comboBox_Unit_SelectedIndexChanged);
            // 
            // Device_form
            // 
            this.ClientSize = new System.Drawing.Size(330, 120);
            this.Controls.Add(this.checkBox_ReadingDevice);
            this.Controls.Add(this.label_FlowName);
            this.Controls.Add(this.label_Flow);
            this.Controls.Add(this.comboBox_FlowUnit);
            this.Controls.Add(this.label_VolumeName);
            this.Controls.Add(this.label_Volume);
            this.Controls.Add(this.comboBox_VolumeUnit);
            this.Name = "Device_form";
            this.Text = "Прибор";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Device_form_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.Device_form_VisibleChanged);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.CheckBox checkBox_ReadingDevice;
        public System.Windows.Forms.Timer timer_Reading;
        private System.Windows.Forms.Label label_FlowName;
        public System.Windows.Forms.Label label_Flow;
        public System.Windows.Forms.ComboBox comboBox_FlowUnit;
        private System.Windows.Forms.Label label_VolumeName;
        public System.Windows.Forms.Label label_Volume;
        public System.Windows.Forms.ComboBox comboBox_VolumeUnit;
    }
}
