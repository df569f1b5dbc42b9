using System;

namespace RotameterTools
{
    /// <summary>
    /// Режим адресации при подключении: команда 0 уходит на адрес опроса 0
    /// </summary>
    public enum _POLLING
    {
        Polling_addres
    }

    /// <summary>
    /// Переменные прибора (Id списка DinamicVar_list)
    /// </summary>
    public enum _Device_VARS
    {
        flow = 0,
        counter = 1
    }

    /// <summary>
    /// Коды единиц измерения HART
    /// </summary>
    public enum _HartUnits
    {
        l_s = 24,
        l_min = 17,
        l_h = 138,
        m3_s = 28,
        m3_min = 131,
        m3_h = 19,
        l = 41,
        m3 = 43
    }

    /// <summary>
    /// Индексы регистров прибора
    /// </summary>
    public enum _Rot_Var : byte
    {
        /// <summary>
        /// Единица расхода по умолчанию: 0 - л/ч, 1 - м³/ч
        /// </summary>
        default_unit = 1,
        flow = 30,
        volume = 31,
        adc1_filt = 32
    }

    /// <summary>
    /// Общие данные прибора, заполняемые командами HART
    /// </summary>
    public class _GENERIC_DEVICE_DATA
    {
        public int DeviceType;
        public int ManufacturerCode;
        public byte Software_Vers;
        public byte Hardware_Vers;
        public int SerialNumber;
        public int AssemblyNumber;
        public string TAG;
        public string LONG_TAG;
        public string DESCRIPTION;
        public string MESSAGE;
        public DateTime date;
        public byte CurrentEna;
        public float Current;
        public float Pircent;
        public byte AlarmCode;
        public byte DevVar_count;
        public float PV_value;
        public float SV_value;
        public float PV_Dempfing;
        public float SV_Dempfing;
        public float PV_LowerRange;
        public float PV_UpperRange;
        public byte PVunitsRange;
        public float[] DevVar_LowerLimit;
        public float[] DevVar_UpperLimit;
        public float[] DevVar_MinimalDempfLimit;
        public byte[] DevVar_units_Limit;
        public byte PV_unit_code;
        public byte SV_unit_code;
        public byte TV_unit_code;
        public byte QV_unit_code;
        public byte PV_index;
        public byte SV_index;
        public byte TV_index;
        public byte QV_index;
    }

    /// <summary>
    /// Регистр прибора
    /// </summary>
    public class _VARIABLE
    {
        public byte Index;
        public string Type;
        public object Data;
        public bool Update;

        public _VARIABLE(byte index, string type, object data, bool update)
        {
            Index = index;
            Type = type;
            Data = data;
            Update = update;
        }
    }

    /// <summary>
    /// Ответ прибора
    /// </summary>
    public class _INPUT_DATA
    {
        public byte CMD;
        public byte Status1;
        public byte Status2;
        /// <summary>
        /// Ответ получен целиком
        /// </summary>
        public bool isDone;
        /// <summary>
        /// Контрольная сумма совпала
        /// </summary>
        public bool Check;
        public int DataSize;
        /// <summary>
        /// Данные ответа после байтов статуса
        /// </summary>
        public byte[] InData = new byte[0];
    }

    public class ComboItem
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }

    public class ComboItem_byte
    {
        public byte Id { get; set; }
        public string Text { get; set; }
        public byte Group { get; set; }
    }

    public class VIEW_DEVICE_VARS
    {
    }

    public class _Rotameter_VarIndex
    {
    }

    public delegate void Device_EventHandler(object sender, Device_EventArgs e);

    public class Device_EventArgs : EventArgs
    {
    }
}
