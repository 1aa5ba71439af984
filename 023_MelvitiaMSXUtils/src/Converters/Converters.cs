using System;

using Melvitia.Types;
using Melvitia.MSXUtils.Commeter;
using Melvitia.MSXUtils.MSUnit;

namespace Melvitia.MSXUtils.Converters
{
    public static class Converters
    {
        /// <summary>
        /// Maps the file's device kind to the general device type; Unknown and Common both become
        /// DevType.Unknown.
        /// </summary>
        public static DevType MsxDevTypeToDevTypeConvert(MSXDevType msxDevType)
        {
            switch (msxDevType)
            {
                case MSXDevType.Multilogger:
                    return DevType.Multilogger;

                case MSXDevType.RSLogger:
                    return DevType.RSLogger;

                case MSXDevType.Commeter:
                    return DevType.Commeter;

                case MSXDevType.MS:
                    return DevType.MS;

                case MSXDevType.ULogger:
                    return DevType.ULogger;

                case MSXDevType.SgxSensor:
                    return DevType.SgxSensor;

                case MSXDevType.Unknown:
                case MSXDevType.Common:
                    return DevType.Unknown;

                // Reached only by a value outside the declared members, such as a cast integer;
                // adding an MSXDevType member without a case lands here.
                default:
                    throw new NotImplementedException(string.Format("Not defined for this type ({0})", msxDevType));
            }
        }
    }
}
