/*
 * Runs the main window: a menu, a read-only terminal and a status bar. The constructor creates one
 * DeviceData tied to this form, a CMD_HART over that same data, and three child forms that each
 * get this form, so they all reach the device through its public fields. The Device, Settings and
 * Read menu items start disabled until UnLockMenu is called. Menu clicks show the child forms or
 * start a device read, and the Stop button asks the device worker to cancel.
 */
using System;
using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Главная форма: меню, терминал и строка состояния
    /// </summary>
    public partial class MainForm : Form
    {
        public DeviceData deviceData;
        public CMD_HART cmd_hart;
        public Connect_form connect_form;
        public Device_form device_form;
        public Setting_form setting_form;

        public MainForm()
        {
            InitializeComponent();
            // deviceData must exist before the child forms are built, because the Setting_form
            // constructor binds its lists through main.deviceData.
            deviceData = new DeviceData(this);
            cmd_hart = new CMD_HART(deviceData);
            connect_form = new Connect_form(this);
            device_form = new Device_form(this);
            setting_form = new Setting_form(this);
        }

        /// <summary>
        /// Обновляет данные на открытых формах
        /// </summary>
        public void UpdateVisibleData()
        {
            // Hidden forms are skipped; Setting_form calls UpdateData itself when it is shown
            // again.
            if (device_form.Visible) device_form.UpdateData();
            if (setting_form.Visible) setting_form.UpdateData();
        }

        /// <summary>
        /// Индикатор подключения
        /// </summary>
        public void PictureConnectStatus(bool status)
        {
            pictureBox_Connect.Image = status ? Properties.Resources.switch_on : Properties.Resources.switch_off;
        }

        /// <summary>
        /// Открывает пункты меню, которым нужен прибор
        /// </summary>
        public void UnLockMenu()
        {
            // These items start disabled in the designer, and nothing in this file disables them
            // again.
            toolStripMenuItem_Device.Enabled = true;
            toolStripMenuItem_Setting.Enabled = true;
            toolStripMenuItem_Read.Enabled = true;
        }

        private void toolStripMenuItem_Connect_Click(object sender, EventArgs e)
        {
            // Show followed by Activate also brings back an already open form; Setting_form hides
            // on user close, so the same instance is shown again.
            connect_form.Show();
            connect_form.Activate();
        }

        private void toolStripMenuItem_Device_Click(object sender, EventArgs e)
        {
            device_form.Show();
            device_form.Activate();
        }

        private void toolStripMenuItem_Setting_Click(object sender, EventArgs e)
        {
            setting_form.Show();
            setting_form.Activate();
        }

        private void toolStripMenuItem_Read_Click(object sender, EventArgs e)
        {
            deviceData.Read_Generic_Data_Device();
        }

        private void button_StopProcess_Click(object sender, EventArgs e)
        {
            // This only sends a stop request to the worker; the form does not wait for the work to
            // end.
            deviceData.device_background_worker.CancelAsync();
        }
    }
}
