/*
 * Checks the settings form against the device script. Connected opens a fresh main form,
 * identifies the device, shows the form and runs the test body, and Reread repeats the data read
 * through menu item 3. Write tests change a setting through the form, clear the cached copy and
 * reread it, so the assertions see the value the device sent back. Each service button runs as one
 * background job, and the test waits for that job before reading the terminal. With the port
 * closed, the same buttons write a no-connection line and start no job.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RotameterTools;
using Xunit;

namespace RotameterTools.Tests
{
    public class SettingFormTests
    {
        private static void Connected(Action<MainForm, Setting_form> body)
        {
            using (StandIn device = new StandIn(true))
            {
                Ui.Run(main =>
                {
                    Ui.Connect(main, device.Port);
                    main.setting_form.Show();
                    body(main, main.setting_form);
                });
            }
        }

        private static void Reread(MainForm main)
        {
            // Menu item 3 reads all data again; the wait lets later asserts see the device's own
            // values.
            main.MainMenuStrip.Items[3].PerformClick();
            Ui.WaitJob(main);
        }

        [Fact]
        public void Shows_SettingsFromDevice()
        {
            Connected((main, form) =>
            {
                Assert.Equal("л/ч", form.comboBox_PVUnit.Text);
                Assert.Equal("High", form.comboBox_AlarmCode.Text);
                // Damping is shown with two decimals and the range with three, both formatted in
                // the current culture like the form.
                Assert.Equal(1.5f.ToString("F2"), form.label_Dempfing.Text);
                Assert.Equal("Объемный расход", form.comboBox_PVVar.Text);
                Assert.Equal(string.Format("{0:F3} ... {1:F3}", 0f, 1000f), form.label_Range.Text);
                Assert.StartsWith(DateTime.Now.ToString("dd.MM.yyyy"), form.label_Date.Text);
            });
        }

        [Fact]
        public void SensorPoll_ShowsSensorAndGoesOn()
        {
            Connected((main, form) =>
            {
                main.device_form.Show();
                main.device_form.checkBox_ReadingDevice.Checked = true;
                form.checkBox_RequestSensor.Checked = true;
                // A sensor poll pauses the sensor timer, not the device form's polling
                main.deviceData.ReadSensorValue();
                Assert.False(form.timer_RequestSensor.Enabled);
                Assert.True(main.device_form.timer_Reading.Enabled);
                // Both polls run side by side: the end of one job cancels no other
                HashSet<BackgroundWorker> jobs = new HashSet<BackgroundWorker>();
                // seen records whichever worker the field holds at each check, so the final wait
                // covers every job started during the test, not just the latest one.
                Func<bool, bool> seen = done => { jobs.Add(main.deviceData.device_background_worker); return done; };
                for (int i = 0; i < 3; i++)
                {
                    // Clearing the label makes each wait need a fresh sensor reading of 2048.5, so
                    // the loop sees three separate sensor polls.
                    form.label_Sensor.Text = "";
                    Ui.WaitFor(() => seen(form.label_Sensor.Text == 2048.5f.ToString("F3")));
                }
                // Splitting on the OK line gives more than three parts once at least three
                // device-form polls have finished alongside the sensor polls.
                Ui.WaitFor(() => seen(main.richTextBox_Terminal.Text.Split(new[] { "Чтение данных ...OK" }, StringSplitOptions.None).Length > 3));
                main.device_form.checkBox_ReadingDevice.Checked = false;
                form.checkBox_RequestSensor.Checked = false;
                // Both boxes are unchecked first; the test then waits until no worker it saw is
                // busy before checking that no poll lost the connection.
                Ui.WaitFor(() => seen(!jobs.Any(job => job.IsBusy)));
                Assert.DoesNotContain("Нет соединения!", main.richTextBox_Terminal.Text);
            });
        }

        [Fact]
        public void Write_DefaultUnitAndDate_ReadBackFromDevice()
        {
            Connected((main, form) =>
            {
                DateTime date = new DateTime(2030, 5, 17, 10, 20, 0);
                // Default unit 1 should make the PV unit read back as m³/h after the reread.
                form.comboBox_DefaultUnit.SelectedValue = 1;
                form.dateTimePicker_Date.Value = date;
                Ui.Click(form, "button_Write");
                Ui.WaitJob(main);
                Assert.Contains("Запись данных ...OK", main.richTextBox_Terminal.Text);

                // Clearing the cached date and unit before rereading makes sure both asserts see
                // what the device stored.
                main.deviceData.generic_device_params.date = DateTime.MinValue;
                main.deviceData.GetParameterVar(_Rot_Var.default_unit).Data = 0;
                Reread(main);

                Assert.Equal(1, main.deviceData.GetParameterVar_int(_Rot_Var.default_unit));
                Assert.Equal("м³/ч", form.comboBox_PVUnit.Text);
                // The read-back date may be up to one minute later than the written one.
                Assert.InRange(main.deviceData.generic_device_params.date, date, date.AddMinutes(1));
            });
        }

        [Fact]
        public void Ranges_SetFromPresentFlow()
        {
            Connected((main, form) =>
            {
                // Each range button stores the present flow, 600 l/h from the script, so both
                // limits read back as 600.
                Ui.Click(form, "button_LowerRange");
                Ui.WaitJob(main);
                Ui.Click(form, "button_UpperRange");
                Ui.WaitJob(main);
                Reread(main);

                Assert.Equal(600f, main.deviceData.generic_device_params.PV_LowerRange);
                Assert.Equal(600f, main.deviceData.generic_device_params.PV_UpperRange);
            });
        }

        [Fact]
        public void FixedCurrent_EndsOkWhenDeviceAnswersSameCurrent()
        {
            Connected((main, form) =>
            {
                form.numericUpDown_CurrentFixed.Value = 12.5m;
                Ui.Click(form, "button_FixedCurrent");
                Ui.WaitJob(main);

                // The OK line carries the set current formatted with two decimals, in the same
                // culture the form uses.
                Assert.Contains(string.Format("Установка фикс. тока: {0:F2} мА ...OK", 12.5f), main.richTextBox_Terminal.Text);
            });
        }

        [Fact]
        public void Trim4mA_ShowsDeviceAnswer()
        {
            Connected((main, form) =>
            {
                form.numericUpDown_CurrentFixed.Value = 4.5m;
                Ui.Click(form, "button_Calibration4mA");
                Ui.WaitJob(main);

                Assert.Contains(string.Format("Калибровка тока 4 мА: {0:F2} мА ...OK", 4.5f), main.richTextBox_Terminal.Text);
                // After the job, the numeric box still holds 4.5.
                Assert.Equal(4.5m, form.numericUpDown_CurrentFixed.Value);
            });
        }

        [Fact]
        public void CalibrationPointAndInternalProgram_Run()
        {
            Connected((main, form) =>
            {
                form.numericUpDown_Dot.Value = 3;
                Ui.Click(form, "button_CalibrationDot");
                Ui.WaitJob(main);
                // The label names the calibration point that was taken, here point 3.
                Assert.Equal("Точка 3 снята", form.label_Dot.Text);

                form.numericUpDown_Program.Value = 10;
                Ui.Click(form, "button_Program");
                Ui.WaitJob(main);
                Assert.Contains("Выполнение внутренней программы: 10 ...OK", main.richTextBox_Terminal.Text);
            });
        }

        [Fact]
        public void ServiceJobs_WithPortClosed_WriteNoConnection()
        {
            Ui.Run(main =>
            {
                Setting_form form = main.setting_form;
                form.Show();
                // With nothing connected, each click writes its line at once using the form's
                // default values, 4 mA and program 0.
                Ui.Click(form, "button_FixedCurrent");
                Ui.Click(form, "button_Calibration4mA");
                Ui.Click(form, "button_Program");

                Assert.Contains("Установка фикс. тока: " + 4f.ToString("F2") + " мА. Нет подключения!", main.richTextBox_Terminal.Text);
                Assert.Contains("Калибровка тока 4 мА: " + 4f.ToString("F2") + " мА. Нет подключения!", main.richTextBox_Terminal.Text);
                Assert.Contains("Выполнение внутренней программы: 0. Нет подключения!", main.richTextBox_Terminal.Text);
                Assert.False(main.deviceData.device_background_worker.IsBusy);
            });
        }
    }
}
