namespace RotameterTools
{
    partial class Setting_form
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
            this.timer_RequestSensor = new System.Windows.Forms.Timer(this.components);
            this.label_PVUnitName = new System.Windows.Forms.Label();
            this.comboBox_PVUnit = new System.Windows.Forms.ComboBox();
            this.label_AlarmName = new System.Windows.Forms.Label();
            this.comboBox_AlarmCode = new System.Windows.Forms.ComboBox();
            this.label_DempfingName = new System.Windows.Forms.Label();
            this.label_Dempfing = new System.Windows.Forms.Label();
            this.label_PVVarName = new System.Windows.Forms.Label();
            this.comboBox_PVVar = new System.Windows.Forms.ComboBox();
            this.label_RangeName = new System.Windows.Forms.Label();
            this.label_Range = new System.Windows.Forms.Label();
            this.label_DateName = new System.Windows.Forms.Label();
            this.label_Date = new System.Windows.Forms.Label();
            this.checkBox_RequestSensor = new System.Windows.Forms.CheckBox();
            this.label_Sensor = new System.Windows.Forms.Label();
            this.button_LowerRange = new System.Windows.Forms.Button();
            this.button_UpperRange = new System.Windows.Forms.Button();
            this.numericUpDown_CurrentFixed = new System.Windows.Forms.NumericUpDown();
            this.label_mA = new System.Windows.Forms.Label();
            this.button_FixedCurrent = new System.Windows.Forms.Button();
            this.button_Calibration4mA = new System.Windows.Forms.Button();
            this.numericUpDown_Dot = new System.Windows.Forms.NumericUpDown();
            this.button_CalibrationDot = new System.Windows.Forms.Button();
            this.label_Dot = new System.Windows.Forms.Label();
            this.numericUpDown_Program = new System.Windows.Forms.NumericUpDown();
            this.button_Program = new System.Windows.Forms.Button();
            this.label_DefaultUnitName = new System.Windows.Forms.Label();
            this.comboBox_DefaultUnit = new System.Windows.Forms.ComboBox();
            this.label_WriteDateName = new System.Windows.Forms.Label();
            this.dateTimePicker_Date = new System.Windows.Forms.DateTimePicker();
            this.button_Write = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // timer_RequestSensor
            // 
            this.timer_RequestSensor.Interval = 1000;
            this.timer_RequestSensor.Tick += new System.EventHandler(this.timer_RequestSensor_Tick);
            // 
            // label_PVUnitName
            // 
            this.label_PVUnitName.Location = new System.Drawing.Point(12, 12);
            this.label_PVUnitName.Name = "label_PVUnitName";
            this.label_PVUnitName.Size = new System.Drawing.Size(150, 20);
            this.label_PVUnitName.Text = "Ед. изм. PV:";
            // 
            // comboBox_PVUnit
            // 
            this.comboBox_PVUnit.DisplayMember = "Text";
            this.comboBox_PVUnit.Enabled = false;
            this.comboBox_PVUnit.Location = new System.Drawing.Point(170, 10);
            this.comboBox_PVUnit.Name = "comboBox_PVUnit";
            this.comboBox_PVUnit.Size = new System.Drawing.Size(120, 21);
            this.comboBox_PVUnit.ValueMember = "Id";
            // 
            // label_AlarmName
            // 
            this.label_AlarmName.Location = new System.Drawing.Point(12, 40);
            this.label_AlarmName.Name = "label_AlarmName";
            this.label_AlarmName.Size = new System.Drawing.Size(150, 20);
            this.label_AlarmName.Text = "Код аварии:";
            // 
            // comboBox_AlarmCode
            // 
            this.comboBox_AlarmCode.DisplayMember = "Text";
            this.comboBox_AlarmCode.Enabled = false;
            this.comboBox_AlarmCode.Location = new System.Drawing.Point(170, 38);
            this.comboBox_AlarmCode.Name = "comboBox_AlarmCode";
            this.comboBox_AlarmCode.Size = new System.Drawing.Size(120, 21);
            this.comboBox_AlarmCode.ValueMember = "Id";
            // 
            // label_DempfingName
            // 
            this.label_DempfingName.Location = new System.Drawing.Point(12, 68);
            this.label_DempfingName.Name = "label_DempfingName";
            this.label_DempfingName.Size = new System.Drawing.Size(150, 20);
            this.label_DempfingName.Text = "Демпфирование, с:";
            // 
            // label_Dempfing
            // 
            this.label_Dempfing.Location = new System.Drawing.Point(170, 68);
            this.label_Dempfing.Name = "label_Dempfing";
            this.label_Dempfing.Size = new System.Drawing.Size(120, 20);
            // 
            // label_PVVarName
            // 
            this.label_PVVarName.Location = new System.Drawing.Point(12, 96);
            this.label_PVVarName.Name = "label_PVVarName";
            this.label_PVVarName.Size = new System.Drawing.Size(150, 20);
            this.label_PVVarName.Text = "Переменная PV:";
            // 
            // comboBox_PVVar
            // 
            this.comboBox_PVVar.DisplayMember = "Text";
            this.comboBox_PVVar.Enabled = false;
            this.comboBox_PVVar.Location = new System.Drawing.Point(170, 94);
            this.comboBox_PVVar.Name = "comboBox_PVVar";
            this.comboBox_PVVar.Size = new System.Drawing.Size(160, 21);
            this.comboBox_PVVar.ValueMember = "Id";
            // 
            // label_RangeName
            // 
            this.label_RangeName.Location = new System.Drawing.Point(12, 124);
            this.label_RangeName.Name = "label_RangeName";
            this.label_RangeName.Size = new System.Drawing.Size(150, 20);
            this.label_RangeName.Text = "Диапазон:";
            // 
            // label_Range
            // 
            this.label_Range.Location = new System.Drawing.Point(170, 124);
            this.label_Range.Name = "label_Range";
            this.label_Range.Size = new System.Drawing.Size(200, 20);
            // 
            // label_DateName
            // 
            this.label_DateName.Location = new System.Drawing.Point(12, 152);
            this.label_DateName.Name = "label_DateName";
            this.label_DateName.Size = new System.Drawing.Size(150, 20);
            this.label_DateName.Text = "Дата прибора:";
            // 
            // label_Date
            // 
            this.label_Date.Location = new System.Drawing.Point(170, 152);
            this.label_Date.Name = "label_Date";
            this.label_Date.Size = new System.Drawing.Size(200, 20);
            // 
            // checkBox_RequestSensor
            // 
            this.checkBox_RequestSensor.CheckedChanged += new System.EventHandler(this.checkBox_RequestSensor_CheckedChanged);
            this.checkBox_RequestSensor.Location = new System.Drawing.Point(12, 184);
            this.checkBox_RequestSensor.Name = "checkBox_RequestSensor";
            this.checkBox_RequestSensor.Size = new System.Drawing.Size(150, 20);
            this.checkBox_RequestSensor.Text = "Опрос сенсора";
            // 
            // label_Sensor
            // 
            this.label_Sensor.Location = new System.Drawing.Point(170, 186);
            this.label_Sensor.Name = "label_Sensor";
            this.label_Sensor.Size = new System.Drawing.Size(120, 20);
            // 
            // button_LowerRange
            // 
            this.button_LowerRange.Click += new System.EventHandler(this.button_LowerRange_Click);
            this.button_LowerRange.Location = new System.Drawing.Point(12, 214);
            this.button_LowerRange.Name = "button_LowerRange";
            this.button_LowerRange.Size = new System.Drawing.Size(150, 26);
            this.button_LowerRange.Text = "Нижняя граница";
            // 
            // button_UpperRange
            // 
            this.button_UpperRange.Click += new System.EventHandler(this.button_UpperRange_Click);
            this.button_UpperRange.Location = new System.Drawing.Point(170, 214);
            this.button_UpperRange.Name = "button_UpperRange";
            this.button_UpperRange.Size = new System.Drawing.Size(150, 26);
            this.button_UpperRange.Text = "Верхняя граница";
            // 
            // numericUpDown_CurrentFixed
            // 
            this.numericUpDown_CurrentFixed.DecimalPlaces = 3;
            this.numericUpDown_CurrentFixed.Location = new System.Drawing.Point(12, 250);
            this.numericUpDown_CurrentFixed.Maximum = new decimal(25);
            this.numericUpDown_CurrentFixed.Name = "numericUpDown_CurrentFixed";
            this.numericUpDown_CurrentFixed.Size = new System.Drawing.Size(80, 20);
            this.numericUpDown_CurrentFixed.Value = new decimal(4);
            // 
            // label_mA
            // 
            this.label_mA.Location = new System.Drawing.Point(96, 252);
            this.label_mA.Name = "label_mA";
            this.label_mA.Size = new System.Drawing.Size(30, 20);
            this.label_mA.Text = "мА";
            // 
            // button_FixedCurrent
            // 
            this.button_FixedCurrent.Click += new System.EventHandler(this.button_FixedCurrent_Click);
            this.button_FixedCurrent.Location = new System.Drawing.Point(130, 247);
            this.button_FixedCurrent.Name = "button_FixedCurrent";
            this.button_FixedCurrent.Size = new System.Drawing.Size(100, 26);
            this.button_FixedCurrent.Text = "Фикс. ток";
            // 
            // button_Calibration4mA
            // 
            this.button_Calibration4mA.Click += new System.EventHandler(this.button_Calibration4mA_Click);
            this.button_Calibration4mA.Location = new System.Drawing.Point(236, 247);
            this.button_Calibration4mA.Name = "button_Calibration4mA";
            this.button_Calibration4mA.Size = new System.Drawing.Size(134, 26);
            this.button_Calibration4mA.Text = "Калибровка 4 мА";
            // 
            // numericUpDown_Dot
            // 
            this.numericUpDown_Dot.Location = new System.Drawing.Point(12, 284);
            this.numericUpDown_Dot.Maximum = new decimal(255);
            this.numericUpDown_Dot.Name = "numericUpDown_Dot";
            this.numericUpDown_Dot.Size = new System.Drawing.Size(80, 20);
            // 
            // button_CalibrationDot
            // 
            this.button_CalibrationDot.Click += new System.EventHandler(this.button_CalibrationDot_Click);
            this.button_CalibrationDot.Location = new System.Drawing.Point(130, 281);
            this.button_CalibrationDot.Name = "button_CalibrationDot";
            this.button_CalibrationDot.Size = new System.Drawing.Size(140, 26);
            this.button_CalibrationDot.Text = "Точка калибровки";
            // 
            // label_Dot
            // 
            this.label_Dot.Location = new System.Drawing.Point(276, 286);
            this.label_Dot.Name = "label_Dot";
            this.label_Dot.Size = new System.Drawing.Size(120, 20);
            // 
            // numericUpDown_Program
            // 
            this.numericUpDown_Program.Location = new System.Drawing.Point(12, 318);
            this.numericUpDown_Program.Maximum = new decimal(255);
            this.numericUpDown_Program.Name = "numericUpDown_Program";
            this.numericUpDown_Program.Size = new System.Drawing.Size(80, 20);
            // 
            // button_Program
            // 
            this.button_Program.Click += new System.EventHandler(this.button_Program_Click);
            this.button_Program.Location = new System.Drawing.Point(130, 315);
            this.button_Program.Name = "button_Program";
            this.button_Program.Size = new System.Drawing.Size(140, 26);
            this.button_Program.Text = "Программа";
            // 
            // label_DefaultUnitName
            // 
            this.label_DefaultUnitName.Location = new System.Drawing.Point(12, 356);
            this.label_DefaultUnitName.Name = "label_DefaultUnitName";
            this.label_DefaultUnitName.Size = new System.Drawing.Size(150, 20);
            this.label_DefaultUnitName.Text = "Ед. по умолчанию:";
            // 
            // comboBox_DefaultUnit
            // 
            this.comboBox_DefaultUnit.DisplayMember = "Text";
            this.comboBox_DefaultUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_DefaultUnit.Location = new System.Drawing.Point(170, 354);
            this.comboBox_DefaultUnit.Name = "comboBox_DefaultUnit";
            this.comboBox_DefaultUnit.Size = new System.Drawing.Size(80, 21);
            this.comboBox_DefaultUnit.ValueMember = "Id";
            // 
            // label_WriteDateName
            // 
            this.label_WriteDateName.Location = new System.Drawing.Point(12, 384);
            this.label_WriteDateName.Name = "label_WriteDateName";
            this.label_WriteDateName.Size = new System.Drawing.Size(150, 20);
            this.label_WriteDateName.Text = "Дата:";
            // 
            // dateTimePicker_Date
            // 
            this.dateTimePicker_Date.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dateTimePicker_Date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_Date.Location = new System.Drawing.Point(170, 382);
            this.dateTimePicker_Date.Name = "dateTimePicker_Date";
            this.dateTimePicker_Date.Size = new System.Drawing.Size(200, 20);
            // 
            // button_Write
            // 
            this.button_Write.Click += new System.EventHandler(this.button_Write_Click);
            this.button_Write.Location = new System.Drawing.Point(12, 414);
            this.button_Write.Name = "button_Write";
            this.button_Write.Size = new System.Drawing.Size(150, 26);
            this.button_Write.Text = "Записать";
            // 
            // Setting_form
            // 
            this.ClientSize = new System.Drawing.Size(390, 452);
            this.Controls.Add(this.label_PVUnitName);
            this.Controls.Add(this.comboBox_PVUnit);
            this.Controls.Add(this.label_AlarmName);
            this.Controls.Add(this.comboBox_AlarmCode);
            this.Controls.Add(this.label_DempfingName);
            this.Controls.Add(this.label_Dempfing);
            this.Controls.Add(this.label_PVVarName);
            this.Controls.Add(this.comboBox_PVVar);
            this.Controls.Add(this.label_RangeName);
            this.Controls.Add(this.label_Range);
            this.Controls.Add(this.label_DateName);
            this.Controls.Add(this.label_Date);
            this.Controls.Add(this.checkBox_RequestSensor);
            this.Controls.Add(this.label_Sensor);
            this.Controls.Add(this.button_LowerRange);
            this.Controls.Add(this.button_UpperRange);
            this.Controls.Add(this.numericUpDown_CurrentFixed);
            this.Controls.Add(this.label_mA);
            this.Controls.Add(this.button_FixedCurrent);
            this.Controls.Add(this.button_Calibration4mA);
            this.Controls.Add(this.numericUpDown_Dot);
            this.Controls.Add(this.button_CalibrationDot);
            this.Controls.Add(this.label_Dot);
            this.Controls.Add(this.numericUpDown_Program);
            this.Controls.Add(this.button_Program);
            this.Controls.Add(this.label_DefaultUnitName);
            this.Controls.Add(this.comboBox_DefaultUnit);
            this.Controls.Add(this.label_WriteDateName);
            this.Controls.Add(this.dateTimePicker_Date);
            this.Controls.Add(this.button_Write);
            this.Name = "Setting_form";
            this.Text = "Настройки";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Setting_form_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.Setting_form_VisibleChanged);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Timer timer_RequestSensor;
        private System.Windows.Forms.Label label_PVUnitName;
        public System.Windows.Forms.ComboBox comboBox_PVUnit;
        private System.Windows.Forms.Label label_AlarmName;
        public System.Windows.Forms.ComboBox comboBox_AlarmCode;
        private System.Windows.Forms.Label label_DempfingName;
        public System.Windows.Forms.Label label_Dempfing;
        private System.Windows.Forms.Label label_PVVarName;
        public System.Windows.Forms.ComboBox comboBox_PVVar;
        private System.Windows.Forms.Label label_RangeName;
        public System.Windows.Forms.Label label_Range;
        private System.Windows.Forms.Label label_DateName;
        public System.Windows.Forms.Label label_Date;
        public System.Windows.Forms.CheckBox checkBox_RequestSensor;
        public System.Windows.Forms.Label label_Sensor;
        private System.Windows.Forms.Button button_LowerRange;
        private System.Windows.Forms.Button button_UpperRange;
        public System.Windows.Forms.NumericUpDown numericUpDown_CurrentFixed;
        private System.Windows.Forms.Label label_mA;
        private System.Windows.Forms.Button button_FixedCurrent;
        private System.Windows.Forms.Button button_Calibration4mA;
        public System.Windows.Forms.NumericUpDown numericUpDown_Dot;
        private System.Windows.Forms.Button button_CalibrationDot;
        public System.Windows.Forms.Label label_Dot;
        public System.Windows.Forms.NumericUpDown numericUpDown_Program;
        private System.Windows.Forms.Button button_Program;
        private System.Windows.Forms.Label label_DefaultUnitName;
        public System.Windows.Forms.ComboBox comboBox_DefaultUnit;
        private System.Windows.Forms.Label label_WriteDateName;
        public System.Windows.Forms.DateTimePicker dateTimePicker_Date;
        private System.Windows.Forms.Button button_Write;
    }
}
