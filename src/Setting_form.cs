/*
 * Shows device settings and sends service commands through the DeviceData that MainForm owns. The
 * constructor binds three combo boxes to DeviceData lists once, and UpdateData refills the other
 * fields from the device parameters whenever the form becomes visible. While the sensor check box
 * is on, a timer asks for a new sensor reading each tick. Each button hands its value to a
 * DeviceData method. A user close only hides the form, so MainForm can show the same instance
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Форма настроек и сервисных операций прибора
    /// </summary>
    public partial class Setting_form : Form
    {
        private MainForm main;

        public Setting_form(MainForm mains)
        {
            InitializeComponent();
            this.main = mains;
            // These lists are bound only once, so later changes to the lists must reach the combo
            // boxes through the binding.
            comboBox_AlarmCode.DataSource = main.deviceData.AlarmCode_list;
            comboBox_PVVar.DataSource = main.deviceData.DinamicVar_list;
            comboBox_DefaultUnit.DataSource = main.deviceData.V_Unit_list;
        }

        /// <summary>
        /// Обновляет отображаемые настройки прибора
        /// </summary>
        public void UpdateData()
        {
            DeviceData d = main.deviceData;
            // The PV unit combo box is filled by DeviceData on every refresh instead of being
            // bound once like the other lists.
            d.SetComboBoxUnit_List_HART(comboBox_PVUnit, 0);
            comboBox_AlarmCode.SelectedIndex = d.Get_AlarmCode_forComboBox();
            label_Dempfing.Text = d.Get_FlowDempfing().ToString("F2");
            // SelectedValue is matched against each item's Id (the ValueMember), so the device
            // variable index must equal one of those Ids.
            comboBox_PVVar.SelectedValue = (int)d.Get_DevVar_index(0);
            // For limits 0 and 100 this shows "0.000 ... 100.000", with the current culture's
            // decimal separator.
            label_Range.Text = string.Format("{0:F3} ... {1:F3}", d.generic_device_params.PV_LowerRange, d.generic_device_params.PV_UpperRange);
            label_Date.Text = d.generic_device_params.date.ToString("dd.MM.yyyy HH:mm");
        }

        /// <summary>
        /// Показывает значение сенсора
        /// </summary>
        public void UpdateSensorValue()
        {
            label_Sensor.Text = main.deviceData.GetParameterVar_float(_Rot_Var.adc1_filt).ToString("F3");
        }

        /// <summary>
        /// Показывает снятую точку калибровки
        /// </summary>
        public void UpdateDot(byte dot)
        {
            label_Dot.Text = "Точка " + dot.ToString() + " снята";
        }

        private void checkBox_RequestSensor_CheckedChanged(object sender, EventArgs e)
        {
            // The timer interval is 1000 ms, so the sensor is polled about once a second, and only
            // while the box is checked.
            timer_RequestSensor.Enabled = checkBox_RequestSensor.Checked;
        }

        private void timer_RequestSensor_Tick(object sender, EventArgs e)
        {
            main.deviceData.ReadSensorValue();
        }

        private void button_LowerRange_Click(object sender, EventArgs e)
        {
            main.deviceData.HART_Set_LowerRange();
        }

        private void button_UpperRange_Click(object sender, EventArgs e)
        {
            main.deviceData.HART_Set_UpperRange();
        }

        private void button_FixedCurrent_Click(object sender, EventArgs e)
        {
            // The control allows 0 to 25 with three decimals, so a value of 4.000 is sent as 4f.
            main.deviceData.HART_Set_FixedCurrent((float)numericUpDown_CurrentFixed.Value);
        }

        private void button_Calibration4mA_Click(object sender, EventArgs e)
        {
            // Uses the same current field as the fixed-current button.
            main.deviceData.HART_Calibration_4mA((float)numericUpDown_CurrentFixed.Value);
        }

        private void button_CalibrationDot_Click(object sender, EventArgs e)
        {
            // The chosen dot number is sent as the single argument byte. The control's 0–255 range
            // keeps the byte cast from overflowing.
            main.deviceData.RunInternalProgram(0x5B, new byte[] { (byte)numericUpDown_Dot.Value });
        }

        private void button_Program_Click(object sender, EventArgs e)
        {
            // The program number itself is sent as the code, with no argument bytes.
            main.deviceData.RunInternalProgram((byte)numericUpDown_Program.Value, new byte[0]);
        }

        /// <summary>
        /// Запись единицы по умолчанию и даты
        /// </summary>
        private void button_Write_Click(object sender, EventArgs e)
        {
            DeviceData d = main.deviceData;
            // The selected Id from the default unit list is written as a uint16 device variable.
            _VARIABLE unit = new _VARIABLE((byte)_Rot_Var.default_unit, "uint16", comboBox_DefaultUnit.SelectedValue, true);
            d.generic_device_params.date = dateTimePicker_Date.Value;
            // A new queue replaces any earlier one. Queue order puts the unit write before the
            // date write, and WriteData is called only after both are added.
            d.writeWorkerActions = new Queue<Action>();
            d.writeWorkerActions.Enqueue(() => d.Write_DeviceVariable(new _VARIABLE[] { unit }, new _VARIABLE[0]));
            d.writeWorkerActions.Enqueue(d.HART_WriteDate);
            d.WriteData();
        }

        private void Setting_form_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            // The stored default unit is selected before the other fields are refreshed.
            comboBox_DefaultUnit.SelectedValue = main.deviceData.GetParameterVar_int(_Rot_Var.default_unit);
            UpdateData();
        }

        private void Setting_form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is cancelled and turned into Hide; other close reasons, such as
            // the application exiting, close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
