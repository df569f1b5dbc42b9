/*
 * Checks the device form's polling: while checkBox_ReadingDevice is checked, each poll adds a
 * "Чтение данных ...OK" line and refreshes the flow and volume labels in the chosen units. The
 * tests count those lines to know how many polls have finished, and they uncheck the box at the
 * end so that no job outlives the form.
 */
using System.Text.RegularExpressions;
using RotameterTools;
using Xunit;

namespace RotameterTools.Tests
{
    public class DeviceFormTests
    {
        private static int Count(string text, string line)
        {
            // Regex.Escape makes the line match as literal text, so the dots in " ...OK" match
            // only dots.
            return Regex.Matches(text, Regex.Escape(line)).Count;
        }

        [Fact]
        public void Poll_ShowsFlowAndGrowingVolumeInChosenUnits()
        {
            using (StandIn device = new StandIn(true))
            {
                Ui.Run(main =>
                {
                    Ui.Connect(main, device.Port);
                    Device_form form = main.device_form;
                    form.Show();
                    form.checkBox_ReadingDevice.Checked = true;
                    Ui.WaitFor(() => Count(main.richTextBox_Terminal.Text, "Чтение данных ...OK") == 1);

                    Assert.Equal("л/ч", form.comboBox_FlowUnit.Text);
                    // The expected text is formatted in the same culture as the form, so the
                    // decimal separator matches.
                    Assert.Equal(600f.ToString("F3"), form.label_Flow.Text);
                    float volume = float.Parse(form.label_Volume.Text);
                    Assert.InRange(volume, 12500f, 12600f);

                    // Switching to m³/h redraws the cached 600 l/h as 0.6 at once, without waiting
                    // for another poll.
                    form.comboBox_FlowUnit.SelectedValue = (byte)_HartUnits.m3_h;
                    Assert.Equal(0.6f.ToString("F3"), form.label_Flow.Text);

                    Ui.WaitFor(() => Count(main.richTextBox_Terminal.Text, "Чтение данных ...OK") == 2);
                    Assert.True(float.Parse(form.label_Volume.Text) > volume);
                    form.comboBox_VolumeUnit.SelectedIndex = 1;
                    // Volume unit index 1 shows the same total divided by 1000, so 12500 to 12600
                    // becomes 12.5 to 12.6.
                    Assert.InRange(float.Parse(form.label_Volume.Text), 12.5f, 12.6f);

                    form.checkBox_ReadingDevice.Checked = false;
                    Ui.WaitJob(main);
                });
            }
        }

        [Fact]
        public void Poll_WhenDeviceStopsAnswering_ReportsAndGoesOn()
        {
            using (StandIn device = new StandIn(true))
            {
                Ui.Run(main =>
                {
                    Ui.Connect(main, device.Port);
                    // Killing the script leaves the pair open but silent, so the poll writes the
                    // no-connection line while the reading timer stays enabled.
                    device.StopDevice();
                    main.device_form.Show();
                    main.device_form.checkBox_ReadingDevice.Checked = true;
                    Ui.WaitFor(() => main.richTextBox_Terminal.Text.Contains("Чтение данных: Нет соединения!"));
                    Ui.WaitJob(main);

                    Assert.True(main.device_form.timer_Reading.Enabled);
                    main.device_form.checkBox_ReadingDevice.Checked = false;
                });
            }
        }
    }
}
