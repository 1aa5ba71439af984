using System;
using System.Runtime.Serialization;

using Melvitia.Types;
using ConvertUtils = EvdaVan.ConvertUtils;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.CommService.Common.OperationThreads.DummySearchDevice;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.WebSensor2;
using Melvitia.CommService.Common.OperationThreads.MspBootloader;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.FlashMonitor;

namespace Melvitia.CommService.Common
{
	[DataContract]
	[KnownType(typeof(MultiloggerResponseData))]
	[KnownType(typeof(RSLoggerResponseData))]
	[KnownType(typeof(XPortResponseData))]
	[KnownType(typeof(AutodetectPingResponseData))]
	[KnownType(typeof(CommeterResponseData))]
	[KnownType(typeof(ULoggerResponseData))]
	[KnownType(typeof(MspBootloaderResponseData))]
	[KnownType(typeof(SgxSensorResponseData))]
	[KnownType(typeof(LoraSensorResponseData))]
	[KnownType(typeof(FlashMonitorResponseData))]
	[KnownType(typeof(WebSensor2ResponseData))]
    public abstract class OpResponseData : OperationData
    {
        protected OpResponseData() { }
	}

    public static class ReadConfResponseDataExtensions
    {
        public static string GetFwVerStr(this IReadConfResponseData rd, DevType devType)
        {
            if (rd == null)
                throw new ArgumentNullException("rd");
            if (rd.FwVerArr == null)
                throw new ArgumentNullException("rd.FwVerArr");

            switch (devType)
            {
            case DevType.RSLogger1EthG2:
            case DevType.ULogger:
            case DevType.RSLoggerX1:
            case DevType.WebSensor:
            case DevType.WebSensor2:
                {
                    if (rd.FwVerArr.Length != 4)
                        throw new ArgumentOutOfRangeException("rd.FwVerArr");
                    return string.Format("{0}.{1}.{2}.{3}.{4}", rd.FwVerArr[0] >> 4, rd.FwVerArr[0] & 0x0F, rd.FwVerArr[1],rd.FwVerArr[2], rd.FwVerArr[3]);
                }
            case DevType.IAQ_SSNA_A:
                {
                    if (rd.FwVerArr.Length != 2)
                        throw new ArgumentOutOfRangeException("rd.FwVerArr");
                    return string.Format("{0}.{1}", ConvertUtils.Numerics.BcdToInt(rd.FwVerArr[0]), ConvertUtils.Numerics.BcdToInt(rd.FwVerArr[1]));
                }
            case DevType.RF_GW_SLCD:
                {
                    if (rd.FwVerArr.Length != 1)
                        throw new ArgumentOutOfRangeException("rd.FwVerArr");
                    return string.Format("{0}.{1}", ConvertUtils.Numerics.BcdToInt(rd.FwVerArr[0]) / 10, ConvertUtils.Numerics.BcdToInt(rd.FwVerArr[0]) % 10);
                }
            default:
                throw new NotSupportedException("Not supported devType argument.");
            }
        }
    }
}
