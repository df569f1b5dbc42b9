/*
 * Shows the flow and volume values cached in deviceData, converted to the units chosen in two
 * combo boxes. The display is refreshed whenever a unit changes or the form becomes visible. A
 * one-second timer, enabled only while the checkbox is checked, calls deviceData on each tick. The
 * DoWork handler reads the unit, flow and volume registers, reporting progress 1 before the read
 * and 3 after it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Форма опроса прибора: расход и объем
    /// </summary>
    public partial class Device_form : Form
    {
        private MainForm main;

        public Device_form(MainForm mains)
        {
            InitializeComponent();
            this.main = mains;
            comboBox_VolumeUnit.DataSource = main.deviceData.V_Unit_list;
        }

        /// <summary>
        /// Обновляет отображаемые значения
        /// </summary>
        public void UpdateData()
        {
            DeviceData d = main.deviceData;
            // Flow units are passed as the selected item's Id and volume units as the list
            // position; with no selection, Convert.ToInt32 turns a null SelectedValue into 0.
            label_Flow.Text = d.GetFlow(d.GetParameterVar_float(_Rot_Var.flow), Convert.ToInt32(comboBox_FlowUnit.SelectedValue)).ToString("F3");
            label_Volume.Text = d.GetVolume(d.GetParameterVar_float(_Rot_Var.volume), comboBox_VolumeUnit.SelectedIndex).ToString("F3");
        }

        /// <summary>
        /// Фоновая задача периодического опроса
        /// </summary>
        public void PeriodReadDeviceVars_backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            worker.ReportProgress(1);
            bool result = Read_DeviceVariable();
            worker.ReportProgress(3);
            // The result is true only if the read succeeded and no cancellation was requested
            // during it.
            e.Result = result && !worker.CancellationPending;
        }

        /// <summary>
        /// Чтение регистров формы: единица расхода, расход и объем (в потоке задачи)
        /// </summary>
        public bool Read_DeviceVariable()
        {
            DeviceData d = main.deviceData;
            return d.Read_DeviceVariable(new _VARIABLE[] { d.GetParameterVar(_Rot_Var.default_unit) },
                new _VARIABLE[] { d.GetParameterVar(_Rot_Var.flow), d.GetParameterVar(_Rot_Var.volume) });
        }

        private void checkBox_ReadingDevice_CheckedChanged(object sender, EventArgs e)
        {
            timer_Reading.Enabled = checkBox_ReadingDevice.Checked;
        }

        private void timer_Reading_Tick(object sender, EventArgs e)
        {
            main.deviceData.PeriodReadDeviceVars_for_DeviceForm();
        }

        private void comboBox_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateData();
        }

        private void Device_form_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            // The flow unit list is bound the first time the form becomes visible, not in the
            // constructor, and is not rebuilt afterwards.
            if (comboBox_FlowUnit.DataSource == null) main.deviceData.SetComboBoxUnit_List_HART(comboBox_FlowUnit, 0);
            UpdateData();
        }

        private void Device_form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hides on user close so the polling state and unit choices survive.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
