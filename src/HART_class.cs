/*
 * Sends HART request frames over a serial port and collects one reply per call into an
 * _INPUT_DATA. ReadWait adds preambles and an XOR checksum, holds RTS while transmitting, then
 * reads until it reaches the length given by the reply's byte count. A valid command 0 reply
 * replaces the long address used by later long frames. Exchanges on one instance are serialized by
 * a lock, and OutString, ReportString and isDone describe only the latest call.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace RotameterTools
{
    /// <summary>
    /// Настройки соединения HART
    /// </summary>
    public class HART_Settings
    {
        public _POLLING formatConnect = _POLLING.Polling_addres;
    }

    /// <summary>
    /// Обмен кадрами HART через последовательный порт (модем HART: 8 бит, нечет, 1 стоп-бит)
    /// </summary>
    public class HART_class
    {
        public HART_Settings HartSettings = new HART_Settings();
        /// <summary>
        /// Sets both the port speed and the transmit delay in ReadWait.
        /// </summary>
        public int BaudeRate = 1200;
        /// <summary>
        /// Последний обмен получил ответ целиком
        /// </summary>
        public bool isDone;
        /// <summary>
        /// Последний отправленный кадр (hex)
        /// </summary>
        public string OutString = "";
        /// <summary>
        /// Последний принятый кадр (hex)
        /// </summary>
        public string ReportString = "";

        private SerialPort port;
        private const int Preambles = 5;
        /// <summary>
        /// Время ожидания ответа, мс
        /// </summary>
        private const int Timeout = 1000;
        /// <summary>
        /// Длинный адрес прибора из ответа на команду 0
        /// </summary>
        private byte[] longAddress = new byte[5] { 0x80, 0, 0, 0, 0 };

        public bool IsOpen
        {
            get { return port != null && port.IsOpen; }
        }

        /// <summary>
        /// Открыть порт; при ошибке IsOpen остается false
        /// </summary>
        public void OpenPort(string name)
        {
            ClosePort();
            try
            {
                port = new SerialPort(name, BaudeRate, Parity.Odd, 8, StopBits.One);
                port.ReadTimeout = Timeout;
                port.Open();
            }
            catch (Exception)
            {
                // A failed open leaves port null, so IsOpen reports false.
                port = null;
            }
        }

        public void ClosePort()
        {
            if (port != null) port.Close();
            port = null;
        }

        /// <summary>
        /// Отправить команду и дождаться ответа
        /// </summary>
        /// <param name="longFrame">Длинный кадр (адрес из команды 0) или короткий (адрес опроса 0)</param>
        public _INPUT_DATA ReadWait(byte cmd, byte[] data, bool longFrame)
        {
            List<byte> frame = new List<byte>();
            if (longFrame)
            {
                frame.Add(0x82);
                frame.AddRange(longAddress);
            }
            else
            {
                frame.Add(0x02);
                frame.Add(0x80);
            }
            frame.Add(cmd);
            frame.Add((byte)data.Length);
            frame.AddRange(data);
            // The checksum is added before the 0xFF preambles are inserted, so they are excluded
            // from it.
            frame.Add(Checksum(frame, frame.Count));
            for (int i = 0; i < Preambles; i++) frame.Insert(0, 0xFF);

            OutString = BitConverter.ToString(frame.ToArray());
            ReportString = "";
            isDone = false;
            _INPUT_DATA indat = new _INPUT_DATA();
            indat.CMD = cmd;

            // The local copy keeps a concurrent ClosePort from nulling the reference mid-exchange;
            // a closed port throws instead and is caught below.
            SerialPort p = port;
            if (p == null) return indat;
            List<byte> reply = new List<byte>();
            lock (this)
            {
                try
                {
                    p.DiscardInBuffer();
                    // RTS держится, пока модем передает кадр
                    p.RtsEnable = true;
                    p.Write(frame.ToArray(), 0, frame.Count);
                    // Waits for the frame to leave at 11 bits per byte: a 10-byte frame gives
                    // 10*11*1000/1200 = 91 ms.
                    Thread.Sleep(frame.Count * 11 * 1000 / BaudeRate);
                    p.RtsEnable = false;

                    int size = -1;
                    // Bytes before a reply delimiter are skipped; a read timeout throws and ends
                    // the exchange with isDone false.
                    while (reply.Count != size)
                    {
                        byte b = (byte)p.ReadByte();
                        // преамбулы до разделителя пропускаются
                        if (reply.Count == 0 && b != 0x06 && b != 0x86) continue;
                        reply.Add(b);
                        int addr = (reply[0] & 0x80) != 0 ? 5 : 1;
                        // Once the count byte arrives, the total length is the address length plus
                        // 4 plus the count: a long reply with 4 data bytes is 5+4+4 = 13 bytes.
                        if (reply.Count == addr + 3) size = addr + 4 + b;
                    }
                }
                catch (Exception)
                {
                    // нет ответа (TimeoutException) или порт закрыт
                    return indat;
                }
            }

            ReportString = BitConverter.ToString(reply.ToArray());
            // Data starts after the count byte: at index 8 with a 5-byte address and at index 4
            // with a 1-byte one.
            int start = (reply[0] & 0x80) != 0 ? 8 : 4;
            int count = reply[start - 1];
            indat.isDone = isDone = true;
            // A mismatch only clears Check; the data is still parsed and returned.
            indat.Check = Checksum(reply, reply.Count - 1) == reply[reply.Count - 1];
            // Counts under 2 leave DataSize 0, so the DataSize checks in CMD_HART skip storing
            // anything.
            if (count >= 2)
            {
                indat.Status1 = reply[start];
                indat.Status2 = reply[start + 1];
                indat.InData = reply.GetRange(start + 2, count - 2).ToArray();
                indat.DataSize = indat.InData.Length;
            }
            if (cmd == 0 && indat.Check && indat.DataSize >= 12)
            {
                // Built from the low six bits of data byte 1 with 0x80 set, then byte 2 and bytes
                // 9..11.
                longAddress = new byte[5] { (byte)(0x80 | (indat.InData[1] & 0x3F)), indat.InData[2], indat.InData[9], indat.InData[10], indat.InData[11] };
            }
            return indat;
        }

        private static byte Checksum(List<byte> frame, int length)
        {
            byte chk = 0;
            for (int i = 0; i < length; i++) chk ^= frame[i];
            return chk;
        }
    }
}
