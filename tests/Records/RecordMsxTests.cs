using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceStandIn;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.MSXUtils;
using Melvitia.MSXUtils.Constants;
using Melvitia.RecordCodecs;
using Melvitia.Types;
using Xunit;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.Records
{
    public class RecordMsxTests
    {
        private static byte[] Read(Controller controller, MultiLoggerIdent ident, uint address, byte area, int length)
        {
            byte[] sub = { (byte)(address >> 24), (byte)(address >> 16), (byte)(address >> 8), (byte)address };
            var response = new MultiloggerProtocolResponse { ExpectedCmdCode = 0x13, ExpectedSubAddress = sub, ExpectedDataLength = length };
            controller.GeneralCommand(ident, new MultiloggerProtocolRequest(3, 0x13, sub, new byte[] { area }, MultiloggerProtocolCmdGroupEnum.Standard), response);
            return response.PacketWithPN.Data;
        }

        [Fact]
        public void DownloadedDataMemoryIsSavedAsMsxAndDecodesBackFromIt()
        {
            byte[] record = MultiloggerRecord(), config = MultiloggerConfig();
            string root = Path.Combine(Path.GetTempPath(), "records-" + Guid.NewGuid().ToString("N"));
            try
            {
                MSXEntries entries;
                using (var device = new MultiloggerStandIn().Listen())
                {
                    Array.Copy(record, device.Image.DataFlash, record.Length);
                    Array.Copy(config, device.Image.Eeprom, config.Length);
                    var ident = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = device.Port } };
                    using (var controller = new Controller(ident.ConnIdent, CommunicationConf.Instance))
                    {
                        byte[] data = Enumerable.Range(0, record.Length / PAGE).SelectMany(p => Read(controller, ident, (uint)(p * PAGE), 0x10, PAGE)).ToArray();
                        byte[] conf = Enumerable.Range(0, config.Length / 256).SelectMany(p => Read(controller, ident, (uint)(0x81000000 | p << 8), 0x00, 256)).ToArray();
                        entries = MsxMultiloggerHelper.DataMemoryToMsxEntries(data, conf, device.Image.FirmwareX, new byte[512],
                            root, 12345678, T0.AddHours(2), new byte[] { 1 }, ProgramID.Autodownloader, "Cold room");
                    }
                }
                MSXStorage.SaveToFileResultByException(entries);

                byte[] msx = File.ReadAllBytes(entries.FileName);
                Assert.Equal(MSXErrorCodes.NoError, MSXCodec.Decode(msx, 0, msx.Length, out MSXDevType devType, out Dictionary<BlockTypesEnum, MSXBlock> blocks));
                Assert.Equal(MSXDevType.Multilogger, devType);
                Assert.Equal("Cold room", MSXCodec.ParseRecordInformation(blocks[BlockTypesEnum.COMMON_RECORD_INFO].Data).Description);
                Codec codec = new CodecMultilogger(blocks[BlockTypesEnum.MULTILOGGER_RECORD_DATA].Data, blocks[BlockTypesEnum.MULTILOGGER_CONFIGURATION].Data);
                Assert.True(codec.Decode(), codec.ErrorReportsToString());
                Assert.Equal(12345678, codec.RecordData.Devices.Single().SerialNumber);
                Assert.Equal(new[] { 20.5f, 21f, 22f, 23f }, codec.RecordData.Samples.OfType<AnalogSample>().Select(s => s.Value.Value));
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }
    }
}
