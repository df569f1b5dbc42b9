/*
 * Builds HART command requests and decodes each reply into deviceData.generic_device_params, into
 * deviceData setters, or into _VARIABLE records for register commands. Most commands go through
 * deviceData.HART_CMD_Transmitt, while register commands and command 162 call
 * deviceData.hart.ReadWait with the caller's frame flag. Numbers in replies are big-endian, and
 * text is either HART packed ASCII or Latin-1. Each reader checks DataSize first and leaves stored
 * values untouched when the reply is shorter than its layout, including when no reply arrived.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RotameterTools
{
    /// <summary>
    /// Команды HART: запрос и разбор ответа в generic_device_params и кэш регистров
    /// </summary>
    public class CMD_HART
    {
        /// <summary>
        /// Every parsed value goes into this object's shared data, so all CMD_HART instances built
        /// on one DeviceData fill the same fields.
        /// </summary>
        private DeviceData deviceData;

        public CMD_HART(DeviceData device)
        {
            this.deviceData = device;
        }

        private _GENERIC_DEVICE_DATA Params
        {
            get { return deviceData.generic_device_params; }
        }

        /// <summary>
        /// Чтение идентификатора прибора
        /// </summary>
        public void Command_0_Read_ID()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(0, new byte[0]);
            // Bytes 9..11 are read below, so replies under 12 bytes are ignored.
            if (d.DataSize < 12) return;
            // Bytes 1, 2 and 9..11 are also what HART_class copies into its long address.
            Params.DeviceType = (d.InData[1] << 8) | d.InData[2];
            Params.ManufacturerCode = d.InData[1];
            Params.Software_Vers = d.InData[6];
            // Only the upper five bits of byte 7 are kept; for example, 0x1A >> 3 gives 3.
            Params.Hardware_Vers = (byte)(d.InData[7] >> 3);
            Params.SerialNumber = ToInt24(d.InData, 9);
        }

        /// <summary>
        /// Чтение режима токовой петли
        /// </summary>
        public void Command_7_ReadLoopConfiguration()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(7, new byte[0]);
            if (d.DataSize >= 2) Params.CurrentEna = d.InData[1];
        }

        /// <summary>
        /// Чтение сообщения
        /// </summary>
        public void Command_12_ReadMessage()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(12, new byte[0]);
            // Every three packed bytes give four characters, so 24 bytes become 32 characters and
            // the 6-byte tag below becomes 8.
            if (d.DataSize >= 24) Params.MESSAGE = UnpackASCII(d.InData, 0, 24);
        }

        /// <summary>
        /// Чтение тега, дескриптора и даты
        /// </summary>
        public void Command_13_ReadTagDescrDate()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(13, new byte[0]);
            if (d.DataSize < 21) return;
            Params.TAG = UnpackASCII(d.InData, 0, 6);
            Params.DESCRIPTION = UnpackASCII(d.InData, 6, 12);
            // Bytes 18, 19 and 20 hold day, month and year, with the year counted from 1900.
            Params.date = new DateTime(1900 + d.InData[20], d.InData[19], d.InData[18]);
        }

        /// <summary>
        /// Чтение пределов датчика первичной переменной
        /// </summary>
        public void Command_14_ReadSensorInfo()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(14, new byte[0]);
            if (d.DataSize < 16) return;
            // The unit byte is stored both as the primary unit code and as the limit unit of
            // device variable 0, which is the same slot command 54 writes when var is 0.
            Params.PV_unit_code = Params.DevVar_units_Limit[0] = d.InData[3];
            Params.DevVar_UpperLimit[0] = ToFloat(d.InData, 4);
            Params.DevVar_LowerLimit[0] = ToFloat(d.InData, 8);
            Params.DevVar_MinimalDempfLimit[0] = ToFloat(d.InData, 12);
        }

        /// <summary>
        /// Чтение диапазона, демпфирования и кода аварии
        /// </summary>
        public void Command_15_ReadDeviceInfo()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(15, new byte[0]);
            if (d.DataSize < 15) return;
            // Byte 1 is skipped; floats for upper range, lower range and damping sit at offsets 3,
            // 7 and 11.
            Params.AlarmCode = d.InData[0];
            Params.PVunitsRange = d.InData[2];
            Params.PV_UpperRange = ToFloat(d.InData, 3);
            Params.PV_LowerRange = ToFloat(d.InData, 7);
            deviceData.Set_FlowDempfing(ToFloat(d.InData, 11));
        }

        /// <summary>
        /// Чтение номера сборки
        /// </summary>
        public void Command_16_ReadAssemblyNum()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(16, new byte[0]);
            if (d.DataSize >= 3) Params.AssemblyNumber = ToInt24(d.InData, 0);
        }

        /// <summary>
        /// Чтение длинного тега
        /// </summary>
        public void Command_20_ReadLongTag()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(20, new byte[0]);
            // Code page 28591 is ISO-8859-1, one character per byte; trailing NUL and space
            // padding is trimmed.
            if (d.DataSize >= 32) Params.LONG_TAG = Encoding.GetEncoding(28591).GetString(d.InData, 0, 32).TrimEnd('\0', ' ');
        }

        /// <summary>
        /// Установка верхней границы диапазона по текущему значению
        /// </summary>
        public void Command_36_Set_PV_Upper_Range()
        {
            // The reply is discarded, so callers get no sign of success.
            deviceData.HART_CMD_Transmitt(36, new byte[0]);
        }

        /// <summary>
        /// Установка нижней границы диапазона по текущему значению
        /// </summary>
        public void Command_37_Set_PV_Lower_Range()
        {
            deviceData.HART_CMD_Transmitt(37, new byte[0]);
        }

        /// <summary>
        /// Установка фиксированного тока, возвращает ток из ответа прибора
        /// </summary>
        public float Command_40_Set_FIXED_CurrentLoop(float current)
        {
            return CurrentCommand(40, current);
        }

        /// <summary>
        /// Подстройка нуля тока (4 мА), возвращает ток из ответа прибора
        /// </summary>
        public float Command_45_Trim_LoopCurrent_Zero(float current)
        {
            return CurrentCommand(45, current);
        }

        /// <summary>
        /// Чтение назначения динамических переменных
        /// </summary>
        public void Command_50_Read_Dynamic_Var_Assigments()
        {
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(50, new byte[0]);
            if (d.DataSize < 4) return;
            // Reply bytes 0..3 are passed with their slot number to Set_DevVar_index.
            for (int i = 0; i < 4; i++) deviceData.Set_DevVar_index(i, d.InData[i]);
        }

        /// <summary>
        /// Чтение информации о переменной прибора
        /// </summary>
        public void Command_54_ReadDeviceVarInfo(byte var)
        {
            // The requested variable number also indexes the limit arrays below.
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(54, new byte[1] { var });
            if (d.DataSize < 21) return;
            // Units are at byte 4, followed by floats at 5, 9, 13 and 17, hence the 21-byte check.
            Params.DevVar_units_Limit[var] = d.InData[4];
            Params.DevVar_UpperLimit[var] = ToFloat(d.InData, 5);
            Params.DevVar_LowerLimit[var] = ToFloat(d.InData, 9);
            deviceData.Set_DevVar_dempfing(var, ToFloat(d.InData, 13));
            Params.DevVar_MinimalDempfLimit[var] = ToFloat(d.InData, 17);
        }

        /// <summary>
        /// Чтение целых регистров
        /// </summary>
        public _VARIABLE[] Command_150_READ_INT_REGISTER(byte[] data, bool flag)
        {
            return Registers(150, data, flag, 3);
        }

        /// <summary>
        /// Запись целых регистров
        /// </summary>
        public _VARIABLE[] Command_151_WRITE_INT_REGISTER(byte[] data, bool flag)
        {
            return Registers(151, data, flag, 3);
        }

        /// <summary>
        /// Запись регистров с плавающей точкой
        /// </summary>
        public _VARIABLE[] Command_152_WRITE_FLOAT_REGISTER(byte[] data, bool flag)
        {
            return Registers(152, data, flag, 5);
        }

        /// <summary>
        /// Чтение регистров с плавающей точкой
        /// </summary>
        public _VARIABLE[] Command_153_READ_FLOAT_REGISTER(byte[] data, bool flag)
        {
            return Registers(153, data, flag, 5);
        }

        /// <summary>
        /// Запуск внутренней программы прибора
        /// </summary>
        public _INPUT_DATA Command_162_Start_Internal_Programm(byte[] data, bool flag = true)
        {
            // Returns the raw reply without updating cached data; flag true sends a long frame.
            return deviceData.hart.ReadWait(162, data, flag);
        }

        /// <summary>
        /// Обмен регистрами: ответ обновляет кэш и возвращается записями (индекс, значение старшим байтом вперед)
        /// </summary>
        private _VARIABLE[] Registers(byte cmd, byte[] data, bool flag, int size)
        {
            // The whole reply goes to ParseDeviceVariableData before it is split into records
            // here.
            _INPUT_DATA d = deviceData.hart.ReadWait(cmd, data, flag);
            deviceData.ParseDeviceVariableData(d);
            List<_VARIABLE> vars = new List<_VARIABLE>();
            // Only whole records count: with size 3 and DataSize 8, records start at 0 and 3 and
            // the last 2 bytes are dropped. No reply gives an empty array.
            for (int i = 0; i + size <= d.DataSize; i += size)
            {
                byte indx = d.InData[i];
                if (size == 3)
                {
                    // Two big-endian bytes; for example, 01 2C gives 300.
                    vars.Add(new _VARIABLE(indx, "uint16", (ushort)((d.InData[i + 1] << 8) | d.InData[i + 2]), false));
                }
                else
                {
                    // The four value bytes are read as an integer when the cached register with
                    // this index is uint32. Otherwise they are read as a float, including when no
                    // cached entry exists.
                    _VARIABLE cache = deviceData.GetParameterVar((_Rot_Var)indx);
                    if (cache != null && cache.Type == "uint32")
                        vars.Add(new _VARIABLE(indx, "uint32", (d.InData[i + 1] << 24) | (d.InData[i + 2] << 16) | (d.InData[i + 3] << 8) | d.InData[i + 4], false));
                    else
                        vars.Add(new _VARIABLE(indx, "float", ToFloat(d.InData, i + 1), false));
                }
            }
            return vars.ToArray();
        }

        private float CurrentCommand(byte cmd, float current)
        {
            byte[] data = BitConverter.GetBytes(current);
            // On a little-endian host, reversal turns BitConverter's byte order into wire order,
            // so 4.0f is sent as 40 80 00 00.
            Array.Reverse(data);
            _INPUT_DATA d = deviceData.HART_CMD_Transmitt(cmd, data);
            // A short or missing reply returns 0, the same as a device answering 0.
            return d.DataSize >= 4 ? ToFloat(d.InData, 0) : 0;
        }

        private static float ToFloat(byte[] data, int offset)
        {
            // Reverses wire order for BitConverter.ToSingle on a little-endian host; 3F 80 00 00
            // decodes to 1.0.
            byte[] b = new byte[4] { data[offset + 3], data[offset + 2], data[offset + 1], data[offset] };
            return BitConverter.ToSingle(b, 0);
        }

        private static int ToInt24(byte[] data, int offset)
        {
            // For example, 01 02 03 gives 66051.
            return (data[offset] << 16) | (data[offset + 1] << 8) | data[offset + 2];
        }

        /// <summary>
        /// Packed ASCII HART: 4 символа в 3 байтах по 6 бит
        /// </summary>
        private static string UnpackASCII(byte[] data, int offset, int length)
        {
            StringBuilder sb = new StringBuilder();
            // Only whole 3-byte groups inside length are decoded; leftover bytes are ignored.
            for (int i = offset; i + 2 < offset + length; i += 3)
            {
                int bits = (data[i] << 16) | (data[i + 1] << 8) | data[i + 2];
                for (int shift = 18; shift >= 0; shift -= 6)
                {
                    int c = (bits >> shift) & 0x3F;
                    // Values below 0x20 gain 0x40, so 0x01 becomes 'A' while 0x20 stays a space.
                    sb.Append((char)(c < 0x20 ? c + 0x40 : c));
                }
            }
            return sb.ToString().TrimEnd(' ');
        }
    }
}
