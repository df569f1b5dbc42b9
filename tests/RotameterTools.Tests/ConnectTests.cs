/*
 * Checks identification through the connect form against a serial pair whose device end is
 * answered by the python script. Each test then checks the terminal lines, the cached device
 * fields, the port state and whether main menu item 1 is enabled. Clicking pictureBox1 opens the
 * port and starts identification as a background job, and clicking it again while connected closes
 * the port.
 */
using System.Windows.Forms;
using RotameterTools;
using Xunit;

namespace RotameterTools.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void Identify_FillsDeviceDataAndUnlocksMenu()
        {
            using (StandIn device = new StandIn(true))
            {
                Ui.Run(main =>
                {
                    // Menu item 1 stays locked until a device is identified, and it stays locked
                    // when identification fails.
                    Assert.False(main.MainMenuStrip.Items[1].Enabled);
                    Ui.Connect(main, device.Port);

                    // The expected values are what the script serves when it is started with no
                    // options; the 600 l/h flow is the same figure the other test files rely on.
                    _GENERIC_DEVICE_DATA p = main.deviceData.generic_device_params;
                    Assert.Contains("Чтение прибора ...OK", main.richTextBox_Terminal.Text);
                    Assert.Equal(2859, p.DeviceType);
                    Assert.Equal("FT101", p.TAG);
                    Assert.Equal("Rotameter stand-in FT-101", p.LONG_TAG);
                    Assert.Equal("FLOW METER", p.DESCRIPTION);
                    Assert.Equal("ROTAMETER STAND-IN", p.MESSAGE);
                    Assert.Equal(0x012345, p.SerialNumber);
                    Assert.Equal(4711, p.AssemblyNumber);
                    Assert.Equal(1.5f, p.PV_Dempfing);
                    Assert.Equal(2.5f, p.SV_Dempfing);
                    Assert.Equal(600f, main.deviceData.GetParameterVar_float(_Rot_Var.flow));
                    Assert.Contains("Тег: FT101", main.connect_form.label_Info.Text);
                    Assert.True(main.MainMenuStrip.Items[1].Enabled);
                    Assert.True(main.deviceData.hart.IsOpen);

                    Ui.Click(main.connect_form.pictureBox1);
                    Assert.False(main.deviceData.hart.IsOpen);
                });
            }
        }

        [Theory]
        [InlineData("--device-type 1234")]
        [InlineData("--reg255 7")]
        public void OtherDevice_IsNotFoundAndPortCloses(string options)
        {
            // Each option makes the script answer as a device the program does not accept, so
            // identification must end with the not-found line, a closed port and the menu still
            // locked.
            using (StandIn device = new StandIn(true, options))
            {
                Ui.Run(main =>
                {
                    Ui.Connect(main, device.Port);

                    Assert.Contains("Чтение прибора: Прибор не найден!", main.richTextBox_Terminal.Text);
                    Assert.False(main.deviceData.hart.IsOpen);
                    Assert.False(main.MainMenuStrip.Items[1].Enabled);
                });
            }
        }

        [Fact]
        public void ReadDeviceMenu_RereadsData()
        {
            using (StandIn device = new StandIn(true))
            {
                Ui.Run(main =>
                {
                    Ui.Connect(main, device.Port);
                    // Blanking the cached tag first shows that menu item 3 really reads the tag
                    // from the device again.
                    main.deviceData.generic_device_params.TAG = "";

                    main.MainMenuStrip.Items[3].PerformClick();
                    Ui.WaitJob(main);

                    Assert.Contains("Чтение данных ...OK", main.richTextBox_Terminal.Text);
                    Assert.Equal("FT101", main.deviceData.generic_device_params.TAG);
                });
            }
        }

        [Fact]
        public void StopButton_CancelsIdentificationAndClosesPort()
        {
            using (StandIn device = new StandIn(true))
            {
                Ui.Run(main =>
                {
                    main.connect_form.comboBox_Port.Text = device.Port;
                    // The picture box is clicked without waiting, so identification is still
                    // running when the stop button is pressed.
                    Ui.Click(main.connect_form.pictureBox1);
                    main.button_StopProcess.PerformClick();
                    Ui.WaitJob(main);

                    Assert.Contains("Чтение прибора: Отмена подключения!", main.richTextBox_Terminal.Text);
                    Assert.False(main.deviceData.hart.IsOpen);
                });
            }
        }

        [Fact]
        public void PortThatDoesNotOpen_WritesErrorAndStartsNothing()
        {
            Ui.Run(main =>
            {
                // Opening a path with no device behind it fails at once, so the error is written
                // without starting a job and no wait is needed.
                main.connect_form.comboBox_Port.Text = "/nonexistent/ttyHART";
                Ui.Click(main.connect_form.pictureBox1);

                Assert.Contains("не открыт", main.richTextBox_Terminal.Text);
                Assert.False(main.deviceData.hart.IsOpen);
                Assert.False(main.deviceData.device_background_worker.IsBusy);
            });
        }
    }
}
