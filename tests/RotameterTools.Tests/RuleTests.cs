/*
 * Exercises DeviceData and HART_class without the device script: a Peer on the device end of a
 * bare pair reads each request frame and writes the reply the test chooses. Answer runs that peer
 * on a task, because the calls under test block until a reply comes or the wait times out. The
 * task returns every request it saw once 1500 ms pass with none. From those records the tests
 * check how reads and writes are split into commands, when a command is resent, how a bad checksum
 * or a missing reply is flagged, and how units, alarm codes, flow and volume are mapped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using RotameterTools;
using Xunit;

namespace RotameterTools.Tests
{
    public class RuleTests
    {
        /// <summary>Answers every request with an empty reply and returns command, byte count and data of each.</summary>
        private static Task<List<int[]>> Answer(Peer peer, byte status1 = 0)
        {
            return Task.Run(() =>
            {
                List<int[]> requests = new List<int[]>();
                byte[] frame;
                while ((frame = peer.ReadRequest(1500)) != null)
                {
                    int[] request = Peer.CmdAndCount(frame);
                    // The data bytes sit just before the trailing checksum: a short frame with
                    // count 2 is 7 bytes long, so the code skips 7 - 1 - 2 = 4 bytes and takes 2.
                    requests.Add(request.Concat(frame.Skip(frame.Length - 1 - request[1]).Take(request[1]).Select(b => (int)b)).ToArray());
                    // Each reply carries no data, only the chosen status1, so every request gets
                    // an answer and the sender goes on.
                    peer.Reply((byte)request[0], status1, new byte[0]);
                }
                return requests;
            });
        }

        [Fact]
        public void ParseDeviceVariableData_WritesRecordsIntoCache()
        {
            DeviceData d = new DeviceData(null);
            // Command 150 data is an index and a two-byte value, high byte first: index 5 with
            // 0x01, 0x02 gives 258.
            d.ParseDeviceVariableData(new _INPUT_DATA { CMD = 150, InData = new byte[] { 5, 0x01, 0x02 } });
            // Command 153 records are an index and four bytes: index 30 gets 0x3F800000, read as
            // 1.0f for flow, and index 29 gets 0x01020304; an index 48 record with zero bytes
            // comes first.
            d.ParseDeviceVariableData(new _INPUT_DATA { CMD = 153, InData = new byte[] { 48, 0, 0, 0, 0, 30, 0x3F, 0x80, 0, 0, 29, 1, 2, 3, 4 } });

            Assert.Equal((ushort)258, d.GetParameterVar((_Rot_Var)5).Data);
            Assert.Equal(1.0f, d.GetParameterVar(_Rot_Var.flow).Data);
            Assert.Equal(0x01020304, d.GetParameterVar((_Rot_Var)29).Data);
            // Every record that neither reply wrote still has Update set.
            Assert.All(d.parameter_var.Where(v => v.Index != 5 && v.Index != 29 && v.Index != 30), v => Assert.True(v.Update));
        }

        [Fact]
        public void ReadAndWriteDeviceVariable_BatchRegistersHighByteFirst()
        {
            using (StandIn pair = new StandIn(false))
            using (Peer peer = new Peer(pair.DeviceEnd))
            {
                Ui.Run(main =>
                {
                    DeviceData d = main.deviceData;
                    Assert.True(d.OpenPort(pair.Port));
                    // Empty lists send nothing and return false.
                    Assert.False(d.Read_DeviceVariable(new _VARIABLE[0], new _VARIABLE[0]));

                    Task<List<int[]>> requests = Answer(peer);
                    // Twenty two-byte variables go out as command 150 requests carrying 9, 9 and 2
                    // indices, and the six variables from index 29 on go out as command 153
                    // requests carrying 5 and 1.
                    d.Read_DeviceVariable(d.parameter_var.Take(20).ToArray(), d.parameter_var.Skip(29).Take(6).ToArray());
                    d.Write_DeviceVariable(new[] { new _VARIABLE(5, "uint16", 258, true) }, new[] { new _VARIABLE(30, "float", 1.0f, true) });

                    Assert.Equal(new[] { "150:9", "150:9", "150:2", "153:5", "153:1", "151:3", "152:5" },
                        requests.Result.Select(r => r[0] + ":" + r[1]));
                    // Writing 258 to index 5 sends the index and then 1, 2, high byte first;
                    // writing 1.0f to index 30 sends 0x3F, 0x80, 0, 0.
                    Assert.Equal(new[] { 151, 3, 5, 1, 2 }, requests.Result[5]);
                    Assert.Equal(new[] { 152, 5, 30, 0x3F, 0x80, 0, 0 }, requests.Result[6]);
                });
            }
        }

        [Theory]
        [InlineData(0x80, 5, 0x80)]
        [InlineData(0, 1, 0)]
        public void HART_CMD_Transmitt_ResendsOnCommunicationError(byte status1, int sent, byte last)
        {
            using (StandIn pair = new StandIn(false))
            using (Peer peer = new Peer(pair.DeviceEnd))
            {
                DeviceData d = new DeviceData(null);
                d.OpenPort(pair.Port);
                Task<List<int[]>> requests = Answer(peer, status1);

                _INPUT_DATA reply = d.HART_CMD_Transmitt(12, new byte[0]);
                d.ClosePort();

                Assert.Equal(sent, requests.Result.Count);
                Assert.Equal(last, reply.Status1);
            }
        }

        [Fact]
        public void HART_CMD_Transmitt_StopsResendingAtGoodReply()
        {
            using (StandIn pair = new StandIn(false))
            using (Peer peer = new Peer(pair.DeviceEnd))
            {
                DeviceData d = new DeviceData(null);
                d.OpenPort(pair.Port);
                Task<int> requests = Task.Run(() =>
                {
                    int count = 0;
                    while (peer.ReadRequest(1500) != null) peer.Reply(12, (byte)(count++ == 0 ? 0x80 : 0), new byte[0]);
                    return count;
                });

                // Only the first reply carries 0x80, so the second send gets status 0 and ends the
                // resending.
                _INPUT_DATA reply = d.HART_CMD_Transmitt(12, new byte[0]);
                d.ClosePort();

                Assert.Equal(2, requests.Result);
                Assert.Equal(0, reply.Status1);
            }
        }

        [Fact]
        public void HART_class_FlagsWrongChecksumAndMissingReply()
        {
            using (StandIn pair = new StandIn(false))
            using (Peer peer = new Peer(pair.DeviceEnd))
            {
                HART_class hart = new HART_class();
                hart.OpenPort(pair.Port);
                Task.Run(() =>
                {
                    peer.ReadRequest();
                    peer.Reply(13, 0, new byte[] { 1, 2, 3 }, true);
                });
                // A reply with an inverted checksum still counts as received: Check is false and
                // its data is kept.
                _INPUT_DATA bad = hart.ReadWait(13, new byte[0], true);
                Assert.True(bad.isDone);
                Assert.False(bad.Check);
                Assert.Equal(new byte[] { 1, 2, 3 }, bad.InData);

                Stopwatch sw = Stopwatch.StartNew();
                // With no reply at all, both the result and the HART_class object report isDone
                // false, and the wait ends within 3 s.
                _INPUT_DATA none = hart.ReadWait(13, new byte[0], true);
                Assert.False(none.isDone);
                Assert.False(hart.isDone);
                Assert.InRange(sw.ElapsedMilliseconds, 0, 3000);
                hart.ClosePort();
            }
        }

        [Fact]
        public void Mappings_UnitsAlarmFlowVolume()
        {
            DeviceData d = new DeviceData(null);
            d.generic_device_params.PV_unit_code = 19;
            // Unit code 19 maps to flow combo index 5 with argument 0 but to 0 with argument 1,
            // and an unknown code such as 99 falls back to 0.
            Assert.Equal(5, d.Get_FlowUnit_ComboBox(0));
            Assert.Equal(0, d.Get_FlowUnit_ComboBox(1));
            d.generic_device_params.PV_unit_code = 99;
            Assert.Equal(0, d.Get_FlowUnit_ComboBox(0));

            d.generic_device_params.AlarmCode = 239;
            // Alarm code 239 maps to index 2; setting index 1 stores code 1, index 7 leaves it
            // unchanged, and an unknown code 5 maps back to index 0.
            Assert.Equal(2, d.Get_AlarmCode_forComboBox());
            d.Set_AlarmCode_forHART(1);
            Assert.Equal(1, d.generic_device_params.AlarmCode);
            d.Set_AlarmCode_forHART(7);
            Assert.Equal(1, d.generic_device_params.AlarmCode);
            d.generic_device_params.AlarmCode = 5;
            Assert.Equal(0, d.Get_AlarmCode_forComboBox());

            // The input is taken in l/h: 600 gives 600 in l/h, 0.6 in m³/h and 10 in l/min, and an
            // unknown unit gives 0.
            Assert.Equal(600f, d.GetFlow(600f, (int)_HartUnits.l_h));
            Assert.Equal(0.6f, d.GetFlow(600f, (int)_HartUnits.m3_h));
            Assert.Equal(10f, d.GetFlow(600f, (int)_HartUnits.l_min));
            Assert.Equal(0f, d.GetFlow(600f, 99));
            d.GetParameterVar(_Rot_Var.default_unit).Data = 1;
            // With default_unit set to 1, the input is taken in m³/h, so 0.6 becomes 600 l/h.
            Assert.Equal(600f, d.GetFlow(0.6f, (int)_HartUnits.l_h));

            // With default_unit still 1, volume index 0 turns 2.5 into 2500, index 1 keeps 2.5 and
            // index 2 gives 0.
            Assert.Equal(2500f, d.GetVolume(2.5f, 0));
            Assert.Equal(2.5f, d.GetVolume(2.5f, 1));
            Assert.Equal(0f, d.GetVolume(2.5f, 2));
        }
    }
}
