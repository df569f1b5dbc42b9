/*
 * Lets the user open or close the device's serial port and shows the identification data already
 * held in deviceData.generic_device_params.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Форма подключения к прибору
    /// </summary>
    public partial class Connect_form : Form
    {
        private MainForm main;

        public Connect_form(MainForm mains)
        {
            InitializeComponent();
            this.main = mains;
            // The port list is filled only here, so ports that appear later are not listed until a
            // new form is built.
            comboBox_Port.Items.AddRange(SerialPort.GetPortNames());
        }

        /// <summary>
        /// Выводит сведения о приборе
        /// </summary>
        public void PrintInfoAboutDevice()
        {
            _GENERIC_DEVICE_DATA p = main.deviceData.generic_device_params;
            label_Info.Text = string.Format("Тег: {0}\nДлинный тег: {1}\nДескриптор: {2}\nСообщение: {3}\nДата: {4:dd.MM.yyyy HH:mm}\n" +
                "Заводской номер: {5}\nНомер сборки: {6}\nВерсия ПО: {7}\nВерсия аппаратуры: {8}\nТип прибора: {9}",
                p.TAG, p.LONG_TAG, p.DESCRIPTION, p.MESSAGE, p.date, p.SerialNumber, p.AssemblyNumber, p.Software_Vers, p.Hardware_Vers, p.DeviceType);
        }

        /// <summary>
        /// Подключение / отключение
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // The picture acts as a toggle: an open port is closed; otherwise the typed or chosen
            // port name is opened.
            if (main.deviceData.hart.IsOpen)
            {
                main.deviceData.ClosePort();
                pictureBox1.Image = Properties.Resources.switch_off;
                main.PictureConnectStatus(false);
            }
            else if (main.deviceData.OpenPort(comboBox_Port.Text))
            {
                pictureBox1.Image = Properties.Resources.switch_on;
                // Device search starts only after the port has opened successfully.
                main.deviceData.Search_Device();
            }
            else
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Порт " + comboBox_Port.Text + " не открыт!", false);
            }
        }

        private void Connect_form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Closing by the user only hides the form, keeping the instance and its port
                // selection for reuse; other close reasons proceed normally.
                e.Cancel = true;
                Hide();
            }
        }
    }
}
