/*
 * Drives a HART flow meter from the main form: it opens the serial port, identifies the device,
 * reads and writes its registers and runs device-side programs. Each of these runs as a
 * BackgroundWorker job whose completion handler updates the main form's progress bar, status
 * label, terminal log and polling timers. Every operation builds a fresh worker, wires one DoWork
 * routine to one completion handler and starts it, so device_background_worker always holds the
 * most recent job. The workers talk to the device through main.cmd_hart, which fills
 * generic_device_params and the parameter_var register cache. The getters, setters and unit
 * conversions then read those, and combo lists built once in the constructor map between HART unit
 * codes, list positions and display text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Класс отвечает за действия связанные с логикой работы
    /// основного приложения в зависимости от прибора.
    /// </summary>
    public class DeviceData
    {
        /// <summary>
        /// Owning main form; every completion handler reaches its progress bar, status label,
        /// terminal, device and setting forms through this reference, and every DoWork routine
        /// reaches its cmd_hart command set the same way.
        /// </summary>
        private MainForm main;
        /// <summary>
        /// Serial HART link; opened by OpenPort and closed on cancellation or failed
        /// identification. Its isDone flag is read after each command in the identification
        /// sequence to count answered requests.
        /// </summary>
        public HART_class hart;
        public event Device_EventHandler DeviceParceDone;
        private Progress_form progressF;

        /// <summary>
        /// Cached device description, given defaults in the constructor and overwritten by the HART
        /// read commands. The index, unit-code and damping accessors near the end read and write
        /// its fields by slot 0–3, standing for PV, SV, TV and QV.
        /// </summary>
        public _GENERIC_DEVICE_DATA generic_device_params;
        public VIEW_DEVICE_VARS view_deviceVars;
        /// <summary>
        /// Register cache built by CreateDeviceVar. ParseDeviceVariableData writes received values
        /// into it by matching each entry's Index, and the GetParameterVar helpers search it the
        /// same way.
        /// </summary>
        public _VARIABLE[] parameter_var;
        public _Rotameter_VarIndex rotameter_indx;
        public int index_graph_massive = 0;
		/// <summary>
		/// Поддерживаемый тип устройства
		/// </summary>
		public const int TypeDevice = 8;
        /// <summary>
        /// Id holds the HART unit code itself, so a ComboBox bound to these lists can select the
        /// device's stored code directly, as SetComboBoxUnit_List_HART does.
        /// </summary>
        public List<ComboItem_byte> FlowUnit;
        public List<ComboItem_byte> CounterUnit;

        public List<ComboItem> DinamicVar_list;
        /// <summary>
        /// Position-based lists: here Id is the list position (0–6 for flow, 0–1 for volume) rather
        /// than a HART code, matching the index argument of GetVolume and the positions returned by
        /// Get_FlowUnit_ComboBox.
        /// </summary>
        public List<ComboItem> Q_Unit_list;
        public List<ComboItem> V_Unit_list;
        public List<ComboItem_byte> Unit_HART_list;
        public List<ComboItem_byte> Unit_Display_list;
        public List<ComboItem_byte> Off_On_list;
        public List<ComboItem_byte> AlarmCode_list;

        /// <summary>
        /// Replaced by a new instance for every operation, so handlers attached for an earlier job
        /// are never attached to the next one.
        /// </summary>
        public BackgroundWorker device_background_worker;
        /// <summary>
        /// One-shot continuation run by a completion handler after a successful job, and for reads
        /// also after a failed one. Every handler resets it to null at the end, so it never carries
        /// over to the next job.
        /// </summary>
        public Action afterWorkerAction;


        /// <summary>
        /// Очередь действий для записи во время выполнения фоновой задачи
        /// </summary>
        public Queue<Action> writeWorkerActions;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DeviceData(MainForm mains)
        {
            this.main = mains;
            this.hart = new HART_class();
            // Defaults that stand until the identification read replaces them. The limit and
            // damping arrays each get four entries, one per dynamic-variable slot.
            generic_device_params = new _GENERIC_DEVICE_DATA();
            generic_device_params.AssemblyNumber = 0;
            generic_device_params.Current = 0;
            generic_device_params.CurrentEna = 1;
            generic_device_params.date = DateTime.Now;
            generic_device_params.DESCRIPTION = "";
            generic_device_params.DeviceType = 0;
            generic_device_params.Hardware_Vers = 0;
            generic_device_params.ManufacturerCode = 0;
            generic_device_params.MESSAGE = "";
            generic_device_params.Pircent = 0;
            generic_device_params.DevVar_count = 2;
            generic_device_params.PV_Dempfing = 0;
            generic_device_params.SV_Dempfing = 0;
            generic_device_params.DevVar_LowerLimit = new float[4];
            generic_device_params.PV_LowerRange = 0;
            generic_device_params.DevVar_MinimalDempfLimit = new float[4];

            generic_device_params.DevVar_UpperLimit = new float[4];
            generic_device_params.PV_UpperRange = 0;
            // 251 (0xFB) is the code that Unit_HART_list labels неизвестно.
            generic_device_params.PVunitsRange = 0xFB;
            generic_device_params.PV_value = 10;
            generic_device_params.SV_value = 0;
            generic_device_params.SV_value = 0;
            generic_device_params.SV_value = 0;

            generic_device_params.DevVar_units_Limit = new byte[4];
            // 0x8A (138) and 0x2B (43) are the codes that FlowUnit labels л/ч and CounterUnit
            // labels м³. TV and QV start at 251, labelled неизвестно in Unit_HART_list.
            generic_device_params.PV_unit_code = 0x8A;
            generic_device_params.SV_unit_code = 0x2B;
            generic_device_params.TV_unit_code = 0xFB;
            generic_device_params.QV_unit_code = 0xFB;
            generic_device_params.SerialNumber = 0;
            generic_device_params.Software_Vers = 0;
            generic_device_params.TAG = "";
            generic_device_params.LONG_TAG = "";

            // Slots PV, SV, TV and QV start mapped to device variables 0–3.
            // SetComboBoxUnit_List_HART and Get_FlowDempfing read these mappings to decide which
            // unit list or damping field applies.
            generic_device_params.PV_index = 0;
            generic_device_params.SV_index = 1;
            generic_device_params.TV_index = 2;
            generic_device_params.QV_index = 3;

            this.view_deviceVars = new VIEW_DEVICE_VARS();

            // CreateDeviceVar has to run before any lookup, because the GetParameterVar helpers
            // loop over parameter_var without a null check.
            CreateDeviceVar();
            CreateListUnit();

            ViewDeviceVars_Init();
            // Placeholder worker with no handlers attached. The first RunInternalProgram, range or
            // fixed-current call disposes this instance before wiring its own.
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
        }

        private void ViewDeviceVars_Init()
        {

        }

        /// <summary>
        /// Создает выпадающие списки с единицами измерения
        /// </summary>
        private void CreateListUnit()
        {
            // Flow codes 24, 17, 0x8A, 28, 131 and 19 sit at positions 0–5 here and in
            // Unit_HART_list. Those positions are the ones Get_FlowUnit_ComboBox returns and
            // Get_FlowUnit_HART accepts.
            FlowUnit = new List<ComboItem_byte>()
            {
                new ComboItem_byte(){Id=24,Text="л/c"},
                new ComboItem_byte(){Id=17,Text="л/мин"},
                new ComboItem_byte(){Id=0x8A,Text="л/ч"},
                new ComboItem_byte(){Id=28,Text="м³/с"},
                new ComboItem_byte(){Id=131,Text="м³/мин"},
                new ComboItem_byte(){Id=19,Text="м³/ч"}
            };

            CounterUnit = new List<ComboItem_byte>()
            {
                new ComboItem_byte(){Id=41,Text="л"},
                new ComboItem_byte(){Id=43,Text="м³"}
            };

            Q_Unit_list = new List<ComboItem>()
            {   
                new ComboItem(){Id=0,Text="л/c"},
                new ComboItem(){Id=1,Text="л/мин"},
                new ComboItem(){Id=2,Text="л/ч"},
                new ComboItem(){Id=3,Text="м³/с"},
                new ComboItem(){Id=4,Text="м³/мин"},
                new ComboItem(){Id=5,Text="м³/ч"},
                new ComboItem(){Id=6,Text="%"}
            };

            V_Unit_list = new List<ComboItem>()
            {   
                new ComboItem(){Id=0,Text="л"},
                new ComboItem(){Id=1,Text="м³"}
            };

            // Group separates flow codes (0) from volume codes (1). The code 251 gets Group 255,
            // so it belongs to neither group.
            Unit_HART_list = new List<ComboItem_byte>()
            {   
                new ComboItem_byte(){Id=24,Text="л/c",Group=0},
                new ComboItem_byte(){Id=17,Text="л/мин",Group=0},
                new ComboItem_byte(){Id=0x8A,Text="л/ч",Group=0},
                new ComboItem_byte(){Id=28,Text="м³/с",Group=0},
                new ComboItem_byte(){Id=131,Text="м³/мин",Group=0},
                new ComboItem_byte(){Id=19,Text="м³/ч",Group=0},

                new ComboItem_byte(){Id=41,Text="л",Group=1},
                new ComboItem_byte(){Id=43,Text="м³",Group=1},
                new ComboItem_byte(){Id=251,Text="неизвестно", Group = 255}
            };
            // Ids here are positions, not HART codes, and they repeat between groups: 0 is both
            // л/c and л. An item is therefore identified by Id together with Group, and % comes
            // last with Id 6 in the flow group.
            Unit_Display_list = new List<ComboItem_byte>()
            {   
                new ComboItem_byte(){Id=0,Text="л/c",Group=0},
                new ComboItem_byte(){Id=1,Text="л/мин",Group=0},
                new ComboItem_byte(){Id=2,Text="л/ч",Group=0},
                new ComboItem_byte(){Id=3,Text="м³/с",Group=0},
                new ComboItem_byte(){Id=4,Text="м³/мин",Group=0},
                new ComboItem_byte(){Id=5,Text="м³/ч",Group=0},

                new ComboItem_byte(){Id=0,Text="л",Group=1},
                new ComboItem_byte(){Id=1,Text="м³",Group=1},
                new ComboItem_byte(){Id=6,Text="%",Group=0}
            };

            Off_On_list = new List<ComboItem_byte>() {
                new ComboItem_byte(){Id=0,Text="выкл"},
                new ComboItem_byte(){Id=1, Text="вкл"}
            };

            // Ids are the raw alarm values 0, 1 and 239. Get_AlarmCode_forComboBox and
            // Set_AlarmCode_forHART translate them to and from the list positions 0, 1 and 2.
            AlarmCode_list = new List<ComboItem_byte>() {
                new ComboItem_byte(){Id=0,Text="High"},
                new ComboItem_byte(){Id=1,Text="Low"},
                new ComboItem_byte(){Id=239,Text="Hold"}
            };

            // Positions 0 and 1 label the two selectable device variables.
            DinamicVar_list = new List<ComboItem>()
            {
                new ComboItem(){Id=0, Text="Объемный расход"},
                new ComboItem(){Id=1, Text="Счетчик"}
            };

        }

        /// <summary>
        /// Конечная задача чтения данных с устройства
        /// </summary>
        private void DeviceBGWorker_Read_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the worker was started from the UI thread, this handler runs back on it, which
            // is why it can touch controls directly. The shared progress UI is reset first,
            // whatever the outcome.
            ((BackgroundWorker)sender).CancelAsync();
            main.progressBar1.Value = 0;
            main.progressBar1.Visible = false;
            main.button_StopProcess.Visible = false;
            main.label_Status.Text = "";
            // A null Result means DoWork returned without setting one; here that is reported as a
            // cancelled connection and the port is closed. Both true and false keep the port open,
            // refresh the visible data and restart the periodic read timer if the device form is
            // polling.
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение данных", true);
                    // PeriodReadDeviceVars_for_DeviceForm stopped this timer before the job
                    // started. Restarting it only here keeps the next tick from starting another
                    // job while this one is still running.
                    if (main.device_form.Visible && main.device_form.checkBox_ReadingDevice.Checked)
                    {
                        main.device_form.timer_Reading.Start();
                    }
                    main.UpdateVisibleData();

                    afterWorkerAction?.Invoke();

                }
                else
                {
                    ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение данных: Нет соединения!", false);
                    if (main.device_form.Visible && main.device_form.checkBox_ReadingDevice.Checked)
                    {
                        main.device_form.timer_Reading.Start();
                    }
                    main.UpdateVisibleData();

                    afterWorkerAction?.Invoke();

                }
            }
            else
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение данных: Отмена подключения!", false);
                main.PictureConnectStatus(false);
                main.deviceData.hart.ClosePort();
            }
            // Cleared on every path, including cancellation, so a continuation set for this job
            // never runs after a later one.
            afterWorkerAction = null;
        }

        /// <summary>
        /// Конечная задача опросая сенсора с устройства
        /// </summary>
        private void DeviceBGWorker_SensorRequest_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Same pattern as the read handler, but for the setting form's sensor poll.
            // timer_RequestSensor is restarted while its checkbox is ticked, and UpdateSensorValue
            // is called whether or not the read succeeded.
            ((BackgroundWorker)sender).CancelAsync();
            main.progressBar1.Value = 0;
            main.progressBar1.Visible = false;
            main.button_StopProcess.Visible = false;
            main.label_Status.Text = "";
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    if (main.setting_form.checkBox_RequestSensor.Checked)
                    {
                        main.setting_form.timer_RequestSensor.Start();
                    }
                   main.setting_form.UpdateSensorValue();

                    afterWorkerAction?.Invoke();

                }
                else
                {
                    ViewModel.WriteTerminal(main.richTextBox_Terminal, "Опрос сенсора: Нет соединения!", false);
                    if (main.setting_form.checkBox_RequestSensor.Checked)
                    {
                        main.setting_form.timer_RequestSensor.Start();
                    }
                    main.setting_form.UpdateSensorValue();

                    afterWorkerAction?.Invoke();

                }
            }
            else
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение данных: Отмена подключения!", false);
                main.PictureConnectStatus(false);
                main.deviceData.hart.ClosePort();
            }
            afterWorkerAction = null;
        }

        /// <summary>
        /// Конечная задача записи данных в устройство
        /// </summary>
        private void DeviceBGWorker_Write_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shared by WriteData and the two range setters. Unlike the read handlers it casts
            // Result straight to bool, so every DoWork routine feeding it must set a Result.
            ((BackgroundWorker)sender).CancelAsync();
            main.progressBar1.Value = 0;
            main.progressBar1.Visible = false;
            main.button_StopProcess.Visible = false;
            main.label_Status.Text = "";

            if ((bool)e.Result)
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Запись данных", true);
                if (main.device_form.Visible&& main.device_form.checkBox_ReadingDevice.Checked)
                {
                    main.device_form.timer_Reading.Start();
                }
                main.UpdateVisibleData();

                afterWorkerAction?.Invoke();

            }
            else
            {
                // On failure, polling is switched off by unticking the device form's checkbox
                // instead of restarting the timer.
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Запись данных: Нет соединения!", false);
                if (main.device_form.checkBox_ReadingDevice.Checked)
                {
                    main.device_form.checkBox_ReadingDevice.Checked = false;                    
                }
            }
            afterWorkerAction = null;
        }

        /// <summary>
        /// Конечная задача выполнения внутренней программы
        /// </summary>
        private void DeviceBGWorker_InternalProg_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Finishes RunInternalProgram and HART_Set_FixedCurrent jobs. Their terminal line
            // naming the program or the current was written when the job started, so
            // WriteTerminal_status is passed only the outcome.
            ((BackgroundWorker)sender).CancelAsync();
            main.progressBar1.Value = 0;
            main.progressBar1.Visible = false;
            main.button_StopProcess.Visible = false;
            main.label_Status.Text = "";

            if ((bool)e.Result)
            {
                ViewModel.WriteTerminal_status(main.richTextBox_Terminal, true);
                if (main.device_form.Visible && main.device_form.checkBox_ReadingDevice.Checked)
                {
                    main.device_form.timer_Reading.Start();
                }
                main.UpdateVisibleData();

                afterWorkerAction?.Invoke();

            }
            else
            {
                ViewModel.WriteTerminal_status(main.richTextBox_Terminal, false);
                if (main.device_form.checkBox_ReadingDevice.Checked)
                {
                    main.device_form.checkBox_ReadingDevice.Checked = false;
                }
            }
            afterWorkerAction = null;
        }

        /// <summary>
        /// Конечная задача чтении инфо о приборе
        /// </summary>
        private void GenericDataDeviceBGWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ends the Search_Device job. True prints the device info, unlocks the menus and shows
            // the link as connected. False (cancelled mid-read) and null (device rejected by
            // Workflow_Read_Generic_Data_Device) both close the port and switch the connect form's
            // indicator off.
            ((BackgroundWorker)sender).CancelAsync();
            main.progressBar1.Value = 0;
            main.progressBar1.Visible = false;
            main.button_StopProcess.Visible = false;
            main.label_Status.Text = "";

            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение прибора", true);
                    main.connect_form.PrintInfoAboutDevice();
                    main.UnLockMenu();
                    main.PictureConnectStatus(true);
                    main.UpdateVisibleData();

                    afterWorkerAction?.Invoke();
                }
                else
                {
                    ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение прибора: Отмена подключения!", false);
                    main.PictureConnectStatus(false);
                    main.connect_form.pictureBox1.Image = Properties.Resources.switch_off;
                    main.deviceData.hart.ClosePort();
                }
            }
            else
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Чтение прибора: Прибор не найден!", false);
                main.PictureConnectStatus(false);
                main.connect_form.pictureBox1.Image = Properties.Resources.switch_off;
                main.deviceData.hart.ClosePort();
            }
            afterWorkerAction = null;
        }

        private void DeviceBGWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Maximum is set by whichever method started the job: 11 for identification, 3 for
            // single commands, queue size plus one for writes. The values each DoWork reports must
            // stay within it, because the ProgressBar.Value setter throws for values outside
            // Minimum–Maximum.
            main.progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Открыть соединение с портом
        /// </summary>
        public bool OpenPort(string PortName)
        {
            // Addressing mode and 1200 baud are set before opening so the port starts with them.
            // The return value is the link's IsOpen flag after the attempt.
            hart.HartSettings.formatConnect = _POLLING.Polling_addres;
            hart.BaudeRate = 1200;
            hart.OpenPort(PortName);
            return hart.IsOpen;
        }

        /// <summary>
        /// Закрыть соединение с портом
        /// </summary>
        public void ClosePort()
        {
            hart.ClosePort();
        }

        /// <summary>
        /// Создание переменных для дополнительного чтения
        /// </summary>
        private void CreateDeviceVar()
        {
            // Builds 57 entries: indexes 1–28 as uint16, 29 as uint32, and 30–46 and 55–65 as
            // float. Indexes 47–54 get no entry, so replies and lookups for them find nothing.
            List<_VARIABLE> _vars = new List<_VARIABLE>();
            for (byte indx = 1; indx < 29; indx++)
            {
                _vars.Add(new _VARIABLE(indx, "uint16", 0, true));    
            }
            _vars.Add(new _VARIABLE(29, "uint32", 0, true));
            for (byte indx = 30; indx < 47; indx++)
            {
                _vars.Add(new _VARIABLE(indx, "float", 0, true));
            }
            for (byte indx = 55; indx < 66; indx++)
            {
                _vars.Add(new _VARIABLE(indx, "float", 0, true));
            }
            parameter_var = _vars.ToArray();
        }


        /// <summary>
        /// Поиск устройства.
        /// </summary>
        public void Search_Device()
        {
            // Identification job: Workflow_Read_Generic_Data_Device does the work and
            // GenericDataDeviceBGWorker_Completed reports it. Maximum 11 matches the highest
            // progress value that routine reports.
            main.label_Status.Text = "Поиск устройства";
            main.progressBar1.Maximum = 11;
            main.progressBar1.Visible = true;
            main.button_StopProcess.Visible = true;
            // A new worker per job keeps handlers from earlier jobs from firing again. All
            // handlers are attached before RunWorkerAsync, so none of the job's events are missed.
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GenericDataDeviceBGWorker_Completed);
            device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);

            device_background_worker.DoWork += new DoWorkEventHandler(Workflow_Read_Generic_Data_Device);

            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Чтение информации с устройства
        /// </summary>
        public void Read_Generic_Data_Device()
        {

            // Runs the same identification routine as Search_Device but completes through
            // DeviceBGWorker_Read_Completed. A rejected device (null Result) is therefore reported
            // as a cancelled connection, and a successful read refreshes data without unlocking
            // the menus.
            main.label_Status.Text = "Чтение информации о приборе";
            main.progressBar1.Maximum = 11;
            main.progressBar1.Visible = true;
            main.button_StopProcess.Visible = true;
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_Read_Completed);
            device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);
            device_background_worker.DoWork += new DoWorkEventHandler(Workflow_Read_Generic_Data_Device);
            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Чтение параметров для формы опроса устройства
        /// </summary>
        public void PeriodReadDeviceVars_for_DeviceForm()
        {
            // The periodic timer is stopped for the duration of the job and restarted by
            // DeviceBGWorker_Read_Completed, so timer ticks cannot start overlapping reads.
            if (main.device_form.checkBox_ReadingDevice.Checked) main.device_form.timer_Reading.Stop();
            main.label_Status.Text = "Опрос прибора";
            main.progressBar1.Maximum = 3;
            main.progressBar1.Visible = true;
            main.button_StopProcess.Visible = true;
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_Read_Completed);
            device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);

            device_background_worker.DoWork += new DoWorkEventHandler(main.device_form.PeriodReadDeviceVars_backgroundWorker_DoWork);

            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Starts a one-register sensor poll that completes through
        /// DeviceBGWorker_SensorRequest_Completed. No ProgressChanged handler is attached, so the
        /// main progress bar is not updated by this job.
        /// </summary>
        public void ReadSensorValue()
        {
            if (main.setting_form.timer_RequestSensor.Enabled) main.setting_form.timer_RequestSensor.Stop();

            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_SensorRequest_Completed);
            device_background_worker.DoWork += new DoWorkEventHandler(ReadSensorValue_backgroundWorker_DoWork);
            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Reads only the adc1_filt float register; because the integer list is empty,
        /// Read_DeviceVariable sends a single float request. Cancellation is checked both before
        /// and after the exchange, and either check or a failed read yields false.
        /// </summary>
        public void ReadSensorValue_backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            worker.ReportProgress(1);

            List<_VARIABLE> intVars = new List<_VARIABLE>();
            List<_VARIABLE> floatVars = new List<_VARIABLE>();

            // GetParameterVar_massIndex finds adc1_filt's position in parameter_var, and that
            // cache entry itself is passed so its Index goes into the request.
            floatVars.Add(main.deviceData.parameter_var[main.deviceData.GetParameterVar_massIndex(_Rot_Var.adc1_filt)]);
            if (worker.CancellationPending == true)
            {
                e.Result = false;
            }
            else if (!main.deviceData.Read_DeviceVariable(intVars.ToArray(), floatVars.ToArray()))
            {
                worker.ReportProgress(2);
                e.Result = false;
            }
            else if (worker.CancellationPending == true)
            {
                e.Result = false;
            }
            else
            {
                worker.ReportProgress(2);
                e.Result = true;
            }
        }

        /// <summary>
        /// Запись данных в устройство
        /// </summary>
        public void WriteData()
        {
            // writeWorkerActions must be assigned and filled before this call. Maximum is Count +
            // 1 because the worker reports 1 first and then 2, 3 and so on after each action:
            // three queued actions give Maximum 4 and reports 1, 2, 3, 4.
            main.label_Status.Text = "Сохранение данных";
            main.progressBar1.Maximum = writeWorkerActions.Count + 1;
            main.progressBar1.Visible = true;
            main.button_StopProcess.Visible = true;
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_Write_Completed);
            device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);

            device_background_worker.DoWork += new DoWorkEventHandler(WriteData_DoWork);

            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Сохранение данных в приборе, потребует постоянной доработки для сохранения всех параметров
        /// </summary>
        public void WriteData_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            worker.ReportProgress(1);

            int cnt = 2;
            // Actions run on the worker thread in queue order, and the loop ends only when the
            // queue is empty.
            while (writeWorkerActions.Count>0)
            {
                Action act = writeWorkerActions.Dequeue();
                act.Invoke();
                worker.ReportProgress(cnt);
                cnt++;
            }

            // UpdateVisibleData touches controls, so it is marshalled to the main form's thread
            // with Invoke, which blocks the worker until it has run.
            main.Invoke((EventHandler)delegate (object sn, EventArgs eve)
            {
                main.UpdateVisibleData();
            });

            // Always true, which DeviceBGWorker_Write_Completed relies on when it casts Result to
            // bool.
            e.Result = true;
        }

        /// <summary>
        /// Выполняет внутреннюю программу
        /// </summary>
        public void RunInternalProgram(byte num,byte[] data)
        {
            // The device form's timer is stopped first. It is restarted only by the success branch
            // of DeviceBGWorker_InternalProg_Completed.
            if (main.device_form.checkBox_ReadingDevice.Checked) main.device_form.timer_Reading.Stop();

            // The request payload is the program number followed by the caller's bytes. For
            // example, num 0x5B with data {2} gives {0x5B, 2}; data must not be null.
            List<byte> sendData = new List<byte>();
            sendData.Add(num);
            for (int i = 0; i < data.Length; i++)
            {
                sendData.Add(data[i]);
            }

            // With the port closed, only a terminal message is written and no job starts.
            if (!hart.IsOpen)
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, "Выполнение внутренней программы: " + num.ToString() + ". Нет подключения!", false);
            }
            else
            {
                ViewModel.WriteTerminal_string(main.richTextBox_Terminal, "Выполнение внутренней программы: " + num.ToString());
                main.label_Status.Text = "Выполнение внутренней программы: " + num.ToString();
                device_background_worker.Dispose();
                device_background_worker = new BackgroundWorker();
                device_background_worker.WorkerSupportsCancellation = true;
                device_background_worker.WorkerReportsProgress = true;
                device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_InternalProg_Completed);
                device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);
                // 0x5B is routed to CalibrationDot_DoWork, which also calls the setting form's
                // UpdateDot with the second payload byte. Every other program number goes through
                // InternalProgram_DoWork.
                if (num == 0x5B)
                {
                    device_background_worker.DoWork += new DoWorkEventHandler(CalibrationDot_DoWork);
                }
                else
                {
                    device_background_worker.DoWork += new DoWorkEventHandler(InternalProgram_DoWork);
                }
                main.progressBar1.Value = 0;
                main.progressBar1.Maximum = 3;
                main.progressBar1.Visible = true;
                main.button_StopProcess.Visible = true;
                // The payload array is handed over as the worker argument, which both DoWork
                // routines cast back to byte[].
                device_background_worker.RunWorkerAsync(sendData.ToArray());
            }
        }

        /// <summary>
        /// Установка LowerRange с сохранением настроек точки
        /// </summary>
        public void HART_Set_LowerRange()
        {
            // Starts the job without checking hart.IsOpen and without a terminal line. It passes
            // no argument, so e.Argument is null inside SetLowerRange_DoWork.
            device_background_worker.Dispose();
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_Write_Completed);
            device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);
            device_background_worker.DoWork += new DoWorkEventHandler(SetLowerRange_DoWork);
            main.progressBar1.Value = 0;
            main.progressBar1.Maximum = 3;
            main.progressBar1.Visible = true;
            main.button_StopProcess.Visible = true;
            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Установка UpperRange с сохранением настроек точки
        /// </summary>
        public void HART_Set_UpperRange()
        {
            // Mirrors HART_Set_LowerRange, with SetUpperRange_DoWork issuing command 36 instead of
            // 37. Both complete through DeviceBGWorker_Write_Completed.
            device_background_worker.Dispose();
            device_background_worker = new BackgroundWorker();
            device_background_worker.WorkerSupportsCancellation = true;
            device_background_worker.WorkerReportsProgress = true;
            device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_Write_Completed);
            device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);
            device_background_worker.DoWork += new DoWorkEventHandler(SetUpperRange_DoWork);
            main.progressBar1.Value = 0;
            main.progressBar1.Maximum = 3;
            main.progressBar1.Visible = true;
            main.button_StopProcess.Visible = true;
            device_background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Установка фиксированного тока
        /// </summary>
        public void HART_Set_FixedCurrent(float val)
        {
            // Only the open port is checked here. SetFixedCurrent_DoWork judges success by
            // comparing the value the device echoes back with the one requested.
            if (!hart.IsOpen)
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, string.Format("Установка фикс. тока: {0:F2} мА. Нет подключения!", val) , false);
            }
            else
            {
                ViewModel.WriteTerminal_string(main.richTextBox_Terminal, string.Format("Установка фикс. тока: {0:F2} мА",val));
                main.label_Status.Text = "Установка фикс. тока";
                device_background_worker.Dispose();
                device_background_worker = new BackgroundWorker();
                device_background_worker.WorkerSupportsCancellation = true;
                device_background_worker.WorkerReportsProgress = true;
                device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_InternalProg_Completed);
                device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);
                device_background_worker.DoWork += new DoWorkEventHandler(SetFixedCurrent_DoWork);
                main.progressBar1.Value = 0;
                main.progressBar1.Maximum = 3;
                main.progressBar1.Visible = true;
                main.button_StopProcess.Visible = true;
                // val is boxed as a float, and the unboxing cast in SetFixedCurrent_DoWork
                // requires exactly that type.
                device_background_worker.RunWorkerAsync(val);
            }
        }

        /// <summary>
        /// Калибровка тока 4 мА
        /// </summary>
        public void HART_Calibration_4mA(float val)
        {
            // Same shape as HART_Set_FixedCurrent; Calibration_4mA_DoWork shows the current the
            // device answers in the setting form's fixed-current field.
            if (!hart.IsOpen)
            {
                ViewModel.WriteTerminal(main.richTextBox_Terminal, string.Format("Калибровка тока 4 мА: {0:F2} мА. Нет подключения!", val), false);
            }
            else
            {
                ViewModel.WriteTerminal_string(main.richTextBox_Terminal, string.Format("Калибровка тока 4 мА: {0:F2} мА", val));
                main.label_Status.Text = "Калибровка тока 4 мА";
                device_background_worker.Dispose();
                device_background_worker = new BackgroundWorker();
                device_background_worker.WorkerSupportsCancellation = true;
                device_background_worker.WorkerReportsProgress = true;
                device_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeviceBGWorker_InternalProg_Completed);
                device_background_worker.ProgressChanged += new ProgressChangedEventHandler(DeviceBGWorker_ProgressChanged);
                device_background_worker.DoWork += new DoWorkEventHandler(Calibration_4mA_DoWork);
                main.progressBar1.Value = 0;
                main.progressBar1.Maximum = 3;
                main.progressBar1.Visible = true;
                main.button_StopProcess.Visible = true;
                device_background_worker.RunWorkerAsync(val);
            }
        }

        /// <summary>
        /// Функция оповещения о принятом слове
        /// </summary>
        protected virtual void onDetectReceive(Device_EventArgs e)
        {
            // Raises DeviceParceDone for its subscribers; when there are none, nothing happens.
            if (DeviceParceDone != null)
            {
                DeviceParceDone(this, e); // вызываем событие
            }
        }

        /// <summary>
        /// Передача комманд HART
        /// </summary>
        public _INPUT_DATA HART_CMD_Transmitt(byte cmd, byte[] outdat)
        {
            // Command 0 is sent with ReadWait's third argument set to false, and every other
            // command with true. If the reply's Status1 has bit 0x80 set, the request is resent up
            // to four more times with false. Retrying stops at the first reply that is done with
            // Status1 zero, and the last reply received is returned either way.
            _INPUT_DATA indat;
            if (cmd != 0)
            {
                indat = hart.ReadWait(cmd, outdat, true);
            }
            else
            {
                indat = hart.ReadWait(cmd, outdat, false);
            }

            // Example: a first reply with Status1 0x80 triggers retries. If the second try comes
            // back done with Status1 0, that reply is returned after a single retry; after four
            // failing retries, the fourth retry's reply is returned.
            if ((indat.Status1 & 0x80) == 0x80)
            {
                for (int i = 0; i < 4; i++)
                {
                    indat = hart.ReadWait(cmd, outdat, false);
                    if (indat.isDone && indat.Status1 == 0) break;
                }
            }

            return indat;
        }

        /// <summary>
        /// Генерация отчета HART
        /// </summary>
        private string[] CreateOutputMessage(byte inputcmd, _INPUT_DATA indat)
        {
            // Returns three strings: a colour name, a headline and detail text. Green means the
            // device answered, the checksum matched and Status1 has neither bit 0x80 nor 0x40 set,
            // and only green gets " ...OK" appended. No answer or bit 0x80 gives Red; a checksum
            // mismatch or bit 0x40 gives Purple.
            string[] result = new string[3];
            string color = "Green";
            string message;
            string start_message = "Команда " + inputcmd.ToString();
            if (!indat.isDone)
            {
                message = hart.OutString + "\r";
                start_message += " нет ответа ";
                color = "Red";
            }
            else
            {
                message = hart.OutString + "\r";
                message += hart.ReportString + "\r";
                message += "CHK: " + indat.Check.ToString() + "\r";
                if (!indat.Check)
                {
                    start_message += " не совпал CHK\r";
                    color = "Purple";
                }
                else
                {
                    // With bit 0x80 set, bit 0x08 adds a checksum note to the headline; for
                    // example, Status1 0x88 gives Red with both notes. Status1 and then Status2
                    // are logged in decimal whenever the reply was answered and its checksum
                    // matched.
                    if ((indat.Status1 & 0x80) == 0x80)
                    {
                        start_message += " ошибка устройства";
                        color = "Red";
                        if ((indat.Status1 & 0x08) == 0x08)
                        {
                            start_message += " не совпал CHK";
                        }
                        message += "Status1: " + indat.Status1.ToString() + "\r";
                    }
                    else
                    {
                        if ((indat.Status1 & 0x40) == 0x40)
                        {
                            message += "Status1: " + indat.Status1.ToString() + "\r";
                            start_message += " команда не поддерживается \r";
                            color = "Purple";
                        }
                        else
                        {
                            message += "Status1: " + indat.Status1.ToString() + "\r";
                        }
                    }
                    message += "Status2: " + indat.Status2.ToString();
                }
            }

            if (color == "Green")
            {
                start_message += " ...OK";
            }

            result[0] = color;
            result[1] = start_message;
            result[2] = message;
            return result;
        }

        /// <summary>
        /// Выполнение внутренней программы
        /// </summary>
        private void InternalProgram_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // Success depends only on indat.isDone; the status bytes of the reply are not
            // examined. The reported progress values 1 and 3 fit the Maximum of 3 set by
            // RunInternalProgram.
            worker.ReportProgress(1);
            Thread.Sleep(500);

            byte[] data = ((byte[])e.Argument);

            _INPUT_DATA indat;
            indat = main.cmd_hart.Command_162_Start_Internal_Programm(data,true);

            Thread.Sleep(500);

            worker.ReportProgress(3);

            if (indat.isDone) e.Result = true;
            else e.Result = false;
        }

        /// <summary>
        /// Выполнение внутренней программы
        /// </summary>
        private void CalibrationDot_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // data[1] is the first byte the caller passed to RunInternalProgram, because data[0]
            // is the program number. UpdateDot runs on the setting form's thread via Invoke, and
            // only when the device answered.
            worker.ReportProgress(1);
            Thread.Sleep(500);

            byte[] data = ((byte[])e.Argument);

            _INPUT_DATA indat;
            indat = main.cmd_hart.Command_162_Start_Internal_Programm(data,true);
            worker.ReportProgress(2);
            if (indat.isDone)
            {
                main.setting_form.Invoke((EventHandler)delegate (object sn, EventArgs eve)
                {
                    main.setting_form.UpdateDot(data[1]);
                });
                e.Result = true;
            }
            else
            {
                 e.Result = false;
            }

            Thread.Sleep(500);

            worker.ReportProgress(3);
           
        }

        /// <summary>
        /// Процедура установки нижней границы
        /// </summary>
        private void SetLowerRange_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // Result is set to true whatever command 37 returns, which keeps the bool cast in
            // DeviceBGWorker_Write_Completed valid.
            worker.ReportProgress(1);
            Thread.Sleep(500);

            main.cmd_hart.Command_37_Set_PV_Lower_Range();

            Thread.Sleep(500);

            worker.ReportProgress(2);

            e.Result = true;
        }

        /// <summary>
        /// Процедура установки верхней границы
        /// </summary>
        private void SetUpperRange_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // Same sequence as SetLowerRange_DoWork, using command 36. Result is likewise always
            // true.
            worker.ReportProgress(1);
            Thread.Sleep(500);

            main.cmd_hart.Command_36_Set_PV_Upper_Range();

            Thread.Sleep(500);

            worker.ReportProgress(2);
            e.Result = true;
        }

        /// <summary>
        /// Установка фиксированного тока
        /// </summary>
        private void SetFixedCurrent_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // Command 40 returns the current the device reports back; a difference of more than
            // 0.000001 from the request counts as failure. Example: requesting 12.0 and getting
            // 12.0 back gives true, while getting 11.5 back gives false.
            worker.ReportProgress(1);
            Thread.Sleep(500);

            float current_val=(float)e.Argument;

            float local= main.cmd_hart.Command_40_Set_FIXED_CurrentLoop(current_val);

            if(Math.Abs(current_val- local) > 0.000001f)
            {
                e.Result = false;
            }
            else
            {
                e.Result = true;
            }
            worker.ReportProgress(3);
            
            Thread.Sleep(500);
           
        }

        /// <summary>
        /// Калибровка тока 4 мА
        /// </summary>
        private void Calibration_4mA_DoWork(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // Sends the given value with command 45 and shows the value the device returns in the
            // setting form's fixed-current field, marshalled with Invoke. The same 0.000001
            // tolerance then decides the result.
            worker.ReportProgress(1);
            Thread.Sleep(500);

            float current_val = (float)e.Argument;

            float current_val2 = main.cmd_hart.Command_45_Trim_LoopCurrent_Zero(current_val);
            main.setting_form.Invoke((EventHandler)delegate (object sn, EventArgs eve)
            {
                main.setting_form.numericUpDown_CurrentFixed.Value = (decimal)current_val2;
            });
            if (Math.Abs(current_val - current_val2) > 0.000001f)
            {
                e.Result = false;
            }
            else
            {
                e.Result = true;
            }
            worker.ReportProgress(3);

            Thread.Sleep(500);

        }

        /// <summary>
        /// Первоначальное чтение информации о приборе
        /// </summary>
        private void Workflow_Read_Generic_Data_Device(object sender, DoWorkEventArgs e)
        {
            //Cмотрим кто хочет проводить фоновую работу
            BackgroundWorker worker = sender as BackgroundWorker;

            // Identification followed by a full read. Command 0 fills generic_device_params, and
            // the routine continues only for a device whose DeviceType has 2859 in its low 12 bits
            // and whose register 255, read with command 150, holds 8, the value of TypeDevice. For
            // any other device it returns without a Result, which the completion handlers treat as
            // not found or cancelled.
            worker.ReportProgress(1);

            int cnt_IsDone = 0; //Счетчик ответов
            
            //Проверим прибор
            main.cmd_hart.Command_0_Read_ID();
            if (hart.isDone) cnt_IsDone++;
            // The mask drops every bit above the low twelve, so type values that differ only in
            // those upper bits are treated alike.
            if ((main.deviceData.generic_device_params.DeviceType & 0xFFF) == 2859) //прибор РЭМ
            {
                byte[] data = new byte[1] { 255 };
                _VARIABLE[] vars = main.cmd_hart.Command_150_READ_INT_REGISTER(data, true);
                // An empty result array means register 255 was not answered.
                if (vars.Length == 0)
                {
                    worker.ReportProgress(10);
                    return;
                }
                else
                {
                    if (Convert.ToInt32(vars[0].Data) != TypeDevice)
                    {
                        worker.ReportProgress(10);
                        return;
                    }
                    else
                    {
                        if (hart.isDone) cnt_IsDone++;
                    }
                }
            }
            else //остальные устройства
            {
                worker.ReportProgress(10);
                return;
            }

            // Each following command is preceded by a cancellation check; a pending cancel sets
            // Result to false and returns at once, leaving the later commands unsent. If no
            // cancellation occurs, Result ends up true whatever the individual commands returned.
            worker.ReportProgress(1, "Чтение информации о приборе");
            if (worker.CancellationPending == true)
            {
                e.Result = false;
                return;
            }
            else
            {
                main.cmd_hart.Command_12_ReadMessage();
                if (hart.isDone) cnt_IsDone++;

                if (worker.CancellationPending == true)
                {
                    e.Result = false;
                    return;
                }
                else
                {
                    worker.ReportProgress(2);
                    main.cmd_hart.Command_13_ReadTagDescrDate();
                    if (hart.isDone) cnt_IsDone++;

                    if (worker.CancellationPending == true)
                    {
                        e.Result = false;
                        return;
                    }
                    else
                    {
                        worker.ReportProgress(3);
                        main.cmd_hart.Command_14_ReadSensorInfo();
                        if (hart.isDone) cnt_IsDone++;

                        if (worker.CancellationPending == true)
                        {
                            e.Result = false;
                            return;
                        }
                        else
                        {
                            worker.ReportProgress(4);
                            main.cmd_hart.Command_15_ReadDeviceInfo();
                            if (hart.isDone) cnt_IsDone++;

                            if (worker.CancellationPending == true)
                            {
                                e.Result = false;
                                return;
                            }
                            else
                            {
                                worker.ReportProgress(5);
                                main.cmd_hart.Command_7_ReadLoopConfiguration();
                                if (hart.isDone) cnt_IsDone++;
                                if (worker.CancellationPending == true)
                                {
                                    e.Result = false;
                                    return;
                                }
                                else
                                {
                                    worker.ReportProgress(6);
                                    main.cmd_hart.Command_16_ReadAssemblyNum();
                                    if (hart.isDone) cnt_IsDone++;

                                    if (worker.CancellationPending == true)
                                    {
                                        e.Result = false;
                                        return;
                                    }
                                    else
                                    {
                                        worker.ReportProgress(7);
                                        main.cmd_hart.Command_50_Read_Dynamic_Var_Assigments();
                                        if (hart.isDone) cnt_IsDone++;

                                        if (worker.CancellationPending == true)
                                        {
                                            e.Result = false;
                                            return;
                                        }
                                        else
                                        {
                                            worker.ReportProgress(8);
                                            main.cmd_hart.Command_20_ReadLongTag();
                                            if (hart.isDone) cnt_IsDone++;
                                            if (worker.CancellationPending == true)
                                            {
                                                e.Result = false;
                                                return;
                                            }
                                            else
                                            {

                                                // Reads device-variable info for variable 1 only,
                                                // and no progress value is reported for this step.
                                                main.cmd_hart.Command_54_ReadDeviceVarInfo(1);
                                                if (hart.isDone) cnt_IsDone++;

                                                if (worker.CancellationPending == true)
                                                {
                                                    e.Result = false;
                                                    return;
                                                }
                                                else
                                                {
                                                    worker.ReportProgress(9, "Чтение параметров прибора");
                                                    // The device form's register read runs here, on the
                                                    // worker thread, as part of the same job.
                                                    if (main.device_form.Read_DeviceVariable()) cnt_IsDone++;
                                                    worker.ReportProgress(10);
                                                    // The reply to program 0x0A carries a date and time
                                                    // in data bytes 1–6: day, month, year minus 2000,
                                                    // hour, minute and second. This is the same order
                                                    // HART_WriteDate sends with program 0x09. A reply
                                                    // with six data bytes or fewer leaves the stored
                                                    // date unchanged.
                                                    _INPUT_DATA indat = main.cmd_hart.Command_162_Start_Internal_Programm(new byte[1] { 0x0A }, true);
                                                    if (indat.DataSize > 6)
                                                    {
                                                        cnt_IsDone++;
                                                        main.deviceData.generic_device_params.date = new DateTime(indat.InData[3] + 2000,
                                                        indat.InData[2], indat.InData[1], indat.InData[4], indat.InData[5], indat.InData[6]);
                                                    }
                                                    worker.ReportProgress(11);
                                                    e.Result = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Первоначальное чтение информации о приборе
        /// </summary>
        private void Workflow_loading_Data_Device(BackgroundWorker background)
        {
            // Variant of the identification sequence that takes the worker as a parameter and sets
            // no Result. Register 255 is read but its value is not compared. At the end the
            // outcome is shown on the connect form's thread: device info if at least one command
            // was answered, an error box otherwise. A cancellation returns without touching the
            // UI.
            int cnt_IsDone = 0; //Счетчик ответов
            main.cmd_hart.Command_0_Read_ID();
            if (hart.isDone) cnt_IsDone++;

            if ((main.deviceData.generic_device_params.DeviceType & 0x0FFF) == 2859)
            {
                byte[] data = new byte[1] { 0xFF };
                main.cmd_hart.Command_150_READ_INT_REGISTER(data, true);
                if (hart.isDone) cnt_IsDone++;
            }

            background.ReportProgress(1, "Чтение информации о приборе");
            if (background.CancellationPending == true)
            {
                return;
            }
            else
            {
                main.cmd_hart.Command_12_ReadMessage();
                if (hart.isDone) cnt_IsDone++;

                if (background.CancellationPending == true)
                {
                    return;
                }
                else
                {
                    background.ReportProgress(2);
                    main.cmd_hart.Command_13_ReadTagDescrDate();
                    if (hart.isDone) cnt_IsDone++;

                    if (background.CancellationPending == true)
                    {
                        return;
                    }
                    else
                    {
                        background.ReportProgress(3);
                        main.cmd_hart.Command_14_ReadSensorInfo();
                        if (hart.isDone) cnt_IsDone++;

                        if (background.CancellationPending == true)
                        {
                            return;
                        }
                        else
                        {
                            background.ReportProgress(4);
                            main.cmd_hart.Command_15_ReadDeviceInfo();
                            if (hart.isDone) cnt_IsDone++;

                            if (background.CancellationPending == true)
                            {
                                return;
                            }
                            else
                            {
                                background.ReportProgress(4);
                                main.cmd_hart.Command_7_ReadLoopConfiguration();
                                if (hart.isDone) cnt_IsDone++;

                                if (background.CancellationPending == true)
                                {
                                    return;
                                }
                                else
                                {
                                    background.ReportProgress(5);
                                    main.cmd_hart.Command_16_ReadAssemblyNum();
                                    if (hart.isDone) cnt_IsDone++;

                                    if (background.CancellationPending == true)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        main.cmd_hart.Command_50_Read_Dynamic_Var_Assigments();
                                        if (hart.isDone) cnt_IsDone++;
                                        if (background.CancellationPending == true)
                                        {
                                            return;
                                        }
                                        else
                                        {
                                            background.ReportProgress(6);
                                            main.cmd_hart.Command_20_ReadLongTag();
                                            if (hart.isDone) cnt_IsDone++;
                                            background.ReportProgress(7);
                                            // cnt_IsDone is captured by the delegate, and Invoke
                                            // blocks the worker until the UI update has run.
                                            main.connect_form.Invoke((EventHandler)delegate (object sn, EventArgs e)
                                            {
                                                if (cnt_IsDone != 0)
                                                {
                                                    main.connect_form.PrintInfoAboutDevice();
                                                    main.UnLockMenu();
                                                    main.PictureConnectStatus(true);
                                                }
                                                else
                                                {
                                                    System.Windows.Forms.MessageBox.Show("Устройство не найдено!","Ошибка");
                                                    main.PictureConnectStatus(false);
                                                }
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Обработка ответа по возможности измененяя кэш для сохраненных переменных
        /// </summary>
        public void ParseDeviceVariableData(_INPUT_DATA indata)
        {
            // Replies to commands 150 and 151 are a run of 3-byte records: a register index, then
            // a 16-bit value with its high byte first. The two bytes are swapped into data so that
            // BitConverter, which on a little-endian machine reads the low byte first, gets the
            // right value. Example: 0x05 0x01 0x02 sets register 5 to 0x0102 = 258.
            if (indata.CMD == 150 | indata.CMD == 151)
            {
                for (int i = 0; i < indata.InData.Length; i++)
                {
                    if (i + 2 < indata.InData.Length)
                    {
                        byte indx;
                        byte[] data;
                        short sdata;
                        ushort usdata;

                        indx = indata.InData[i];
                        data = new byte[2];
                        data[1] = indata.InData[i + 1];
                        data[0] = indata.InData[i + 2];

                        sdata = BitConverter.ToInt16(data, 0);
                        usdata = BitConverter.ToUInt16(data, 0);
                        if (parameter_var != null)
                        {
                            for (int j = 0; j < parameter_var.Length; j++)
                            {
                                // Only an entry with that index and type uint16 or int16 consumes
                                // the record; i += 2 plus the loop increment then moves to the
                                // next index. If no such entry matches, i advances by a single
                                // byte and the next byte is tried as an index.
                                if (parameter_var[j].Index == indx)
                                {
                                    if (parameter_var[j].Type == "uint16" | parameter_var[j].Type == "int16")
                                    {

                                        if (parameter_var[j].Type == "uint16")
                                        {
                                            parameter_var[j].Data = usdata;
                                        }
                                        else
                                        {
                                            parameter_var[j].Data = sdata;
                                        }
                                        parameter_var[j].Update = false;
                                        i += 2;
                                        break;
                                    }
                                }
                            }
                        }


                    }
                }
            }

            // Replies to commands 152 and 153 use 5-byte records: an index, then four bytes with
            // the high byte first. Float entries are decoded with ToSingle and uint32 entries with
            // ToInt32 from the same reversed buffer. Example: 0x1E 0x3F 0x80 0x00 0x00 gives
            // register 30 the float 1.0.
            if (indata.CMD == 152 | indata.CMD == 153)
            {
                for (int i = 0; i < indata.InData.Length; i++)
                {
                    // i + 4 < Length guarantees that all four value bytes exist before any of them
                    // is read.
                    if (i + 4 < indata.InData.Length)
                    {
                        byte indx;
                        byte[] data;
                        float fdata;
                        int idata;

                        indx = indata.InData[i];
                        data = new byte[4];
                        if (parameter_var != null)
                        {
                            for (int j = 0; j < parameter_var.Length; j++)
                            {
                                if (parameter_var[j].Index == indx)
                                {
                                    if (parameter_var[j].Type == "float")
                                    {

                                        data[3] = indata.InData[i + 1];
                                        data[2] = indata.InData[i + 2];
                                        data[1] = indata.InData[i + 3];
                                        data[0] = indata.InData[i + 4];
                                        fdata = BitConverter.ToSingle(data, 0);
                                        parameter_var[j].Data = fdata;
                                        parameter_var[j].Update = false;
                                        i += 4;
                                        break;
                                    }
                                    else
                                        if (parameter_var[j].Type == "uint32") //будут проверяться незначащие используемые типы 
                                    {
                                        data[3] = indata.InData[i + 1];
                                        data[2] = indata.InData[i + 2];
                                        data[1] = indata.InData[i + 3];
                                        data[0] = indata.InData[i + 4];
                                        idata = BitConverter.ToInt32(data, 0);
                                        parameter_var[j].Data = idata;
                                        parameter_var[j].Update = false;
                                        i += 4;
                                        break;
                                    }
                                }
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Чтение переменных прибора
        /// </summary>
        /// <param name="int_vars">Переменные с типом у которого две буквы</param>
        /// <param name="float_vars">Переменные с типом у которого 4 буквы</param>
        /// <returns></returns>
        public bool Read_DeviceVariable(_VARIABLE[] int_vars,_VARIABLE[] float_vars)
        {
            // Integer indexes are sent in command 150 requests of nine and float indexes in
            // command 153 requests of five, because a batch goes out once cnt exceeds 8 or 4.
            // Example: 20 integer indexes give requests of 9, 9 and 2. result is overwritten by
            // every request, so it reflects only the last one sent, and it stays false when both
            // arrays are empty.
            bool result = false;
            List<byte> send_data = new List<byte>();

            if (int_vars.Length > 0)
            {
                int cnt = 0;
                for (int i = 0; i < int_vars.Length; i++)
                {
                    send_data.Add(int_vars[i].Index);
                    cnt++;
                    if (cnt > 8)
                    {
                        _VARIABLE[] result_vars = main.cmd_hart.Command_150_READ_INT_REGISTER(send_data.ToArray(), true);
                        if (result_vars.Length > 0)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                        cnt = 0;
                        send_data.Clear();
                    }
                }

                if (send_data.Count > 0)
                {
                    _VARIABLE[] result_vars = main.cmd_hart.Command_150_READ_INT_REGISTER(send_data.ToArray(), true);
                    if (result_vars.Length > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            if(float_vars.Length > 0)
            {
                int cnt = 0;
                send_data.Clear();
                for (int i = 0; i < float_vars.Length; i++)
                {
                    send_data.Add(float_vars[i].Index);
                    cnt++;
                    if (cnt > 4)
                    {
                        _VARIABLE[] result_vars = main.cmd_hart.Command_153_READ_FLOAT_REGISTER(send_data.ToArray(), true);

                        if (result_vars.Length > 0) result = true;
                        else result = false;
                        cnt = 0;
                        send_data.Clear();
                    }
                }
                if (send_data.Count > 0)
                {
                    _VARIABLE[] result_vars = main.cmd_hart.Command_153_READ_FLOAT_REGISTER(send_data.ToArray(), true);
                    if (result_vars.Length > 0) result = true;
                    else result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Запись переменных прибора
        /// </summary>
        /// <param name="int_vars">Переменные с типом у которого две буквы</param>
        /// <param name="float_vars">Переменные с типом у которого 4 буквы</param>
        public void Write_DeviceVariable(_VARIABLE[] int_vars, _VARIABLE[] float_vars)
        {
            // Each integer entry goes out as its index followed by its value, high byte first,
            // nine entries per command 151. Float and uint32 entries use four bytes, high byte
            // first, five per command 152. Types other than the listed ones are encoded as uint16
            // and float, and the replies are not examined.
            List<byte> send_data = new List<byte>();
            if (int_vars.Length > 0)
            {
                int cnt = 0;
                for (int i = 0; i < int_vars.Length; i++)
                {
                    send_data.Add(int_vars[i].Index);
                    byte[] data;
                    switch (int_vars[i].Type)
                    {
                        case "uint16":
                            // Convert.ToUInt16 and Convert.ToInt16 throw OverflowException for
                            // values outside the 16-bit range, so callers must keep Data within
                            // it. Example: uint16 258 is sent as 0x01 0x02.
                            UInt16 usvalue = Convert.ToUInt16(int_vars[i].Data);
                            data = BitConverter.GetBytes(usvalue);
                            break;
                        case "int16":
                            Int16 svalue = Convert.ToInt16(int_vars[i].Data);
                            data = BitConverter.GetBytes(svalue);
                            break;
                        default:
                            UInt16 value = Convert.ToUInt16(int_vars[i].Data);
                            data = BitConverter.GetBytes(value);
                            break;
                    }
                    send_data.Add(data[1]);
                    send_data.Add(data[0]);
                    cnt++;
                    if (cnt > 8)
                    {
                        main.cmd_hart.Command_151_WRITE_INT_REGISTER(send_data.ToArray(), true);
                        cnt = 0;
                        send_data.Clear();
                    }
                }
                // Sends whatever entries remain after the last full batch of nine.
                if (send_data.Count > 0)
                {
                    main.cmd_hart.Command_151_WRITE_INT_REGISTER(send_data.ToArray(), true);
                }
             }

            if (float_vars.Length > 0)
            {
                send_data.Clear();
                int cnt = 0;
                for (int i = 0; i < float_vars.Length; i++)
                {
                    send_data.Add(float_vars[i].Index);
         
                    byte[] data;
                    switch (float_vars[i].Type)
                    {
                        case "float":
                            float value = Convert.ToSingle(float_vars[i].Data);
                            data = BitConverter.GetBytes(value);
                            break;
                        case "uint32":
                            uint uvalue = Convert.ToUInt32(float_vars[i].Data);
                            data = BitConverter.GetBytes(uvalue);
                            break;
                        default:
                            float fvalue = Convert.ToSingle(float_vars[i].Data);
                            data = BitConverter.GetBytes(fvalue);
                            break;
                    }
                    // BitConverter yields the low byte first, so data[3] down to data[0] puts the
                    // high byte on the wire first. Example: 1.0f goes out as 0x3F 0x80 0x00 0x00.
                    send_data.Add(data[3]);
                    send_data.Add(data[2]);
                    send_data.Add(data[1]);
                    send_data.Add(data[0]);
                    cnt++;
                    if (cnt > 4)
                    {
                        main.cmd_hart.Command_152_WRITE_FLOAT_REGISTER(send_data.ToArray(), true);
                        cnt = 0;
                        send_data.Clear();
                    }
                }
                if (send_data.Count > 0)
                {
                    main.cmd_hart.Command_152_WRITE_FLOAT_REGISTER(send_data.ToArray(), true);
                }
            }
        }

        public  void HART_WriteDate()
        {
            // Builds the payload for program 0x09: day, month, year minus 2000, hour, minute, and
            // seconds fixed at 0. This is the order in which the reply to program 0x0A is parsed
            // during identification. The byte casts keep only the low eight bits, so the year
            // offset has to fit 0–255.
            byte[] send_date = new byte[7];
            send_date[0] = 0x09;
            send_date[1] = (byte)generic_device_params.date.Day; //D
            send_date[2] = (byte)generic_device_params.date.Month; //M
            send_date[3] = (byte)(generic_device_params.date.Year - 2000); //Y
            send_date[4] = (byte)generic_device_params.date.Hour; //h
            send_date[5] = (byte)generic_device_params.date.Minute; //m
            send_date[6] = 0; //s

            main.cmd_hart.Command_162_Start_Internal_Programm(send_date);
        }

        /// <summary>
        /// Устанавливает список единиц объемного расхода или счетчика
        /// </summary>
        public void SetComboBoxUnit_List_HART(ComboBox comboBox,int var_indx)
        {
            // var_indx picks a slot, 0 for PV through 3 for QV. The device variable mapped to that
            // slot chooses between the flow and counter code lists, and any other mapping leaves
            // the existing DataSource. SelectedValue is then set to the slot's HART unit code; for
            // example, PV code 0x8A selects л/ч in FlowUnit.
            switch ((_Device_VARS)Get_DevVar_index(var_indx))
            {
                case _Device_VARS.flow:
                    comboBox.DataSource= FlowUnit;
                    break;
                case _Device_VARS.counter:
                    comboBox.DataSource = CounterUnit;
                    break;
            }

            comboBox.SelectedValue = Get_DevVar_unitCode(var_indx);
        }

       /// <summary>
        /// Возвращает код кода выбранного комбинированного списка кодов AlarmCode
        /// </summary>
        public int Get_AlarmCode_forComboBox()
        {
            // Converts the stored alarm value to its AlarmCode_list position: 0 gives 0, 1 gives
            // 1, and 239 gives 2. Any other stored value shows as position 0.
            int result = 0;
            switch (generic_device_params.AlarmCode)
            {
                case 0: result = 0; break;
                case 1: result = 1; break;
                case 239: result = 2; break;
            }

            return result;
        }

         /// <summary>
        /// Устанавливает код кода выбранного комбинированного списка кодов AlarmCode
        /// </summary>
        public void Set_AlarmCode_forHART(int code)
        {
            // Reverse mapping of Get_AlarmCode_forComboBox; positions other than 0–2 leave
            // AlarmCode unchanged.
            switch (code)
            {
                case 0: generic_device_params.AlarmCode = 0; break;
                case 1: generic_device_params.AlarmCode = 1; break;
                case 2: generic_device_params.AlarmCode = 239; break;
            }
        }

        /// <summary>
        /// Linear search by register index that returns the cache entry itself, or null when the
        /// index has no entry, as for 47–54.
        /// </summary>
        public _VARIABLE GetParameterVar(_Rot_Var var)
        {
            for (int i=0;i< parameter_var.Length;i++)
            {
                if(parameter_var[i].Index == (byte)var)
                {
                    return parameter_var[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the position in parameter_var, or -1 when the index has no entry. Callers that
        /// index parameter_var with the result must handle -1.
        /// </summary>
        public int GetParameterVar_massIndex(_Rot_Var var)
        {
            for (int i = 0; i < parameter_var.Length; i++)
            {
                if (parameter_var[i].Index == (byte)var)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns an empty string when the index has no entry. Data.ToString() formats floats with
        /// the current culture.
        /// </summary>
        public string GetParameterVar_string(_Rot_Var var)
        {
            for (int i = 0; i < parameter_var.Length; i++)
            {
                if (parameter_var[i].Index == (byte)var)
                {
                    return parameter_var[i].Data.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// Convert.ToInt32 rounds a float Data to the nearest integer, with halves going to the
        /// even one, so 2.5 gives 2. A missing index gives 0.
        /// </summary>
        public int GetParameterVar_int(_Rot_Var var)
        {
            for (int i = 0; i < parameter_var.Length; i++)
            {
                if (parameter_var[i].Index == (byte)var)
                {
                    return Convert.ToInt32(parameter_var[i].Data);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when the index has no entry, so a missing register cannot be told apart from a
        /// stored zero.
        /// </summary>
        public float GetParameterVar_float(_Rot_Var var)
        {
            for (int i = 0; i < parameter_var.Length; i++)
            {
                if (parameter_var[i].Index == (byte)var)
                {
                    return Convert.ToSingle(parameter_var[i].Data);
                }
            }

            return 0;
        }

        /// <summary>
        /// Список едениц измерения
        /// </summary>
        public object[] GetUnitList(int index)
        {
            // Index 0 gives the six flow names, 1 the two volume names, and anything else all
            // eight in that order. These are plain strings with no codes attached.
            object[] result;
            switch (index)
            {
                case 0:
                    result = new object[]{
                        "л/с", "л/мин","л/ч","м³/с","м³/мин","м³/ч"
                    };
                    break;
                case 1:
                    result = new object[]{
                        "л","м³"
                    };
                    break;
                default:
                    result = new object[]{
                        "л/с", "л/мин","л/ч","м³/с","м³/мин","м³/ч","л","м³"
                    };
                    break;
            }
            return result;
        }

        /// <summary>
        /// Возвращает значение выпадающего списка единиц измерения объемного расхода 
        /// </summary>
        public int Get_FlowUnit_ComboBox(int index)
        {
            // Only index 0 is handled: the PV unit code is turned into its position in FlowUnit,
            // so 138 (0x8A) gives 2, which is л/ч. Other indexes and unlisted codes give 0, the
            // position of л/c.
            int result = 0;
            if (index == 0)
            {
                switch (Get_DevVar_unitCode(0))
                {
                    case (byte)_HartUnits.l_min: result = 1; break;
                    case (byte)_HartUnits.m3_h: result = 5; break;
                    case (byte)_HartUnits.l_s: result = 0; break;
                    case (byte)_HartUnits.m3_s: result = 3; break;
                    case (byte)_HartUnits.m3_min: result = 4; break;
                    case (byte)_HartUnits.l_h: result = 2; break;
                }
            }

            return result;
        }

        /// <summary>
        /// Возвращает значение выпадающего списка единиц измерения объемного расхода поддерживаемые HART
        /// </summary>
        private byte Get_FlowUnit_HART(int indx)
        {
            // Inverse of Get_FlowUnit_ComboBox. Positions outside 0–5 give 0, which is not one of
            // the codes in FlowUnit.
            byte result = 0;
            switch (indx)
            {
                case 1: result = (byte)_HartUnits.l_min; break;
                case 5: result = (byte)_HartUnits.m3_h; break;
                case 0: result = (byte)_HartUnits.l_s; break;
                case 3: result = (byte)_HartUnits.m3_s; break;
                case 4: result = (byte)_HartUnits.m3_min; break;
                case 2: result = (byte)_HartUnits.l_h; break;
            }
            return result;
        }

        /// <summary>
        /// Index 0 writes the PV damping and 1 the SV damping; other indexes are ignored.
        /// </summary>
        public void Set_DevVar_dempfing(int indx, float value)
        {
            switch (indx)
            {
                case 0: generic_device_params.PV_Dempfing = value; break;
                case 1: generic_device_params.SV_Dempfing = value; break;
            }
        }

        /// <summary>
        /// Возвращает значение отображаемой переменной
        /// </summary>
        public float Get_FlowDempfing()
        {
            // Chooses by the device variable mapped to PV: mapping 0 returns PV_Dempfing, mapping
            // 1 returns SV_Dempfing, and any other mapping returns 0.
            float result = 0;
            byte num = Get_DevVar_index(0);
            switch (num)
            {
                case 0: result = generic_device_params.PV_Dempfing; break;
                case 1: result = generic_device_params.SV_Dempfing; break;
            }
            return result;
        }

        /// <summary>
        /// Устанавливает значение отображаемой переменной
        /// </summary>
        public void Set_FlowDempfing(float value)
        {
            // Uses the same selection as Get_FlowDempfing, so the value goes to whichever damping
            // field the PV mapping picks. Any other mapping stores nothing.
            byte num = Get_DevVar_index(0);
            switch (num)
            {
                case 0: generic_device_params.PV_Dempfing = value; break;
                case 1: generic_device_params.SV_Dempfing = value; break;
            }
        }
        public float Get_DevVar_dempfing(int indx)
        {
            float result = 0;

            switch (indx)
            {
                case 0: result = generic_device_params.PV_Dempfing; break;
                case 1: result = generic_device_params.SV_Dempfing; break;
            }
            return result;
        }

        /// <summary>
        /// Slots 0–3 are PV, SV, TV and QV; the setter ignores other indexes and the getter reads
        /// them as 0.
        /// </summary>
        public void Set_DevVar_index(int indx, byte value)
        {
            switch (indx)
            {
                case 0: generic_device_params.PV_index = value; break;
                case 1: generic_device_params.SV_index = value; break;
                case 2: generic_device_params.TV_index = value; break;
                case 3: generic_device_params.QV_index = value; break;
            }
        }

        public byte Get_DevVar_index(int indx)
        {
            byte result = 0;
            switch (indx)
            {
                case 0: result = generic_device_params.PV_index; break;
                case 1: result = generic_device_params.SV_index; break;
                case 2: result = generic_device_params.TV_index; break;
                case 3: result = generic_device_params.QV_index; break;
            }

            return result;
        }

        /// <summary>
        /// Same 0–3 slot convention as the index accessors: unknown slots are ignored when setting
        /// and read as 0.
        /// </summary>
        public void Set_DevVar_unitCode(int indx, byte value)
        {
            switch (indx)
            {
                case 0: generic_device_params.PV_unit_code = value; break;
                case 1: generic_device_params.SV_unit_code = value; break;
                case 2: generic_device_params.TV_unit_code = value; break;
                case 3: generic_device_params.QV_unit_code = value; break;
            }
        }

        public byte Get_DevVar_unitCode(int indx)
        {
            byte result = 0;
            switch (indx)
            {
                case 0: result = generic_device_params.PV_unit_code; break;
                case 1: result = generic_device_params.SV_unit_code; break;
                case 2: result = generic_device_params.TV_unit_code; break;
                case 3: result = generic_device_params.QV_unit_code; break;
            }

            return result;
        }

        public float GetFlow(float flow_default, int index)
        {
            float result = 0;
            // When the default_unit register holds 1, the input is first multiplied by 1000, and
            // then the factor for the target unit is applied. Example: 0.5 with default_unit 1
            // becomes 500, and for m3_h the result is 500 / 1000 = 0.5; for l_min, 600 with
            // default_unit 0 gives 10. An index that matches no listed _HartUnits value gives 0.
            int default_unit = GetParameterVar_int(_Rot_Var.default_unit);
            if (default_unit == 1) flow_default *= 1000;
            switch ((_HartUnits)index)
            {
                case _HartUnits.l_s:
                    result = flow_default / 3600;
                    break;
                case _HartUnits.l_min:
                    result = flow_default / 60;
                    break;
                case _HartUnits.l_h:
                    result = flow_default;
                    break;
                case _HartUnits.m3_s:
                    result = flow_default / 3600000;
                    break;
                case _HartUnits.m3_min:
                    result = flow_default / 60000;
                    break;
                case _HartUnits.m3_h:
                    result = flow_default / 1000;
                    break;
                case _HartUnits.l:
                    result = flow_default * 1000;
                    break;
                case _HartUnits.m3:
                    result = flow_default;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Position 0, labelled л in V_Unit_list, multiplies by 1000, and position 1, labelled м³,
        /// keeps the value; other positions give 0. Example: 2.5 at position 0 gives 2500.
        /// </summary>
        public float GetVolume(float volume_default, int index)
        {
            float result = 0;
            switch (index)
            {
                case 0:
                    result = volume_default * 1000;
                    break;
                case 1:
                    result = volume_default;
                    break;

            }
            return result;
        }
    }
}
