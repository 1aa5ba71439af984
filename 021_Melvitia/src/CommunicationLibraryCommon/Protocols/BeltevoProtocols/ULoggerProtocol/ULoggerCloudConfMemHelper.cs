using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.ULoggerProtocol
{
    // nachystane nasobne pouzitie
    public static class ULoggerCloudConfMemHelper
    {
        public class Info
        {
            public int Index { get; set; }
            public int Length { get; set; }
        }

        /// <summary>
        /// Index is left at zero here and is filled in by the static constructor from the insertion
        /// order.
        /// </summary>
        public static readonly Dictionary<MemSectionsEnum, Info> CLOUD_CONF = new Dictionary<MemSectionsEnum, Info>() {
            { MemSectionsEnum.InfoBA, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.InfoBADCMapTable[MemSectionsEnum.InfoBA].Length } },
            { MemSectionsEnum.InfoDC, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.InfoBADCMapTable[MemSectionsEnum.InfoDC].Length } },
            { MemSectionsEnum.Glob, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Glob].Length } },
            { MemSectionsEnum.InputCh, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.InputCh].Length } },
            { MemSectionsEnum.Ethernet, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Ethernet].Length } },
            { MemSectionsEnum.Modem, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Modem].Length } },
            { MemSectionsEnum.SW, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.SW].Length } }
        };
        /// <summary>
        /// Computed before the static constructor runs, so it may use only Length and not Index.
        /// </summary>
        public static readonly int CLOUD_CONF_LEN = CLOUD_CONF.Values.Select(x => x.Length).Sum();

        // Ethernet a SW tu nie su: tieto nastavenia su z Cloudu a je treba ich ponechat.
        public static readonly Dictionary<MemSectionsEnum, Info> DEV_TO_CLOUD_CONF = new Dictionary<MemSectionsEnum, Info>() {
            { MemSectionsEnum.InfoDC, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.InfoBADCMapTable[MemSectionsEnum.InfoDC].Length } },
            { MemSectionsEnum.InfoBA, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.InfoBADCMapTable[MemSectionsEnum.InfoBA].Length } },
            { MemSectionsEnum.Glob, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Glob].Length } },
            { MemSectionsEnum.InputCh, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.InputCh].Length } },
            { MemSectionsEnum.Modem, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Modem].Length } }
        };
        public static readonly int DEV_TO_CLOUD_CONF_LEN = DEV_TO_CLOUD_CONF.Values.Select(x => x.Length).Sum();

        /// <summary>
        /// Only Glob, InputCh and Modem are written back to the device from the cloud layout.
        /// </summary>
        public static readonly Dictionary<MemSectionsEnum, Info> CLOUD_TO_DEV_CONF = new Dictionary<MemSectionsEnum, Info>() {
            { MemSectionsEnum.Glob, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Glob].Length } },
            { MemSectionsEnum.InputCh, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.InputCh].Length } },
            { MemSectionsEnum.Modem, new Info() { Length = (int)ULoggerConfMemSectionPagesHelper.Flash1st64kBMapTable[MemSectionsEnum.Modem].Length } }
        };
        public static readonly int CLOUD_TO_DEV_CONF_LEN = CLOUD_TO_DEV_CONF.Values.Select(x => x.Length).Sum();

        static ULoggerCloudConfMemHelper()
        {
            var list = new List<Dictionary<MemSectionsEnum, Info>>() { CLOUD_CONF, DEV_TO_CLOUD_CONF, CLOUD_TO_DEV_CONF };
            // Each section's Index is the sum of the lengths before it, in dictionary enumeration
            // order. Example: lengths 10, 20, 5 give indexes 0, 10, 30. This relies on Dictionary
            // keeping insertion order when nothing is removed.
            foreach (var dic in list) //priradit indexy
            {
                int s = 0;
                foreach (var section in dic.Values)
                {
                    section.Index = s;
                    s += section.Length;
                }
            }
        }

        /// <summary>
        /// Copies every section present in both layouts. Sections that exist only in the
        /// destination layout are left unchanged in destBytes. srcBytesOffset shifts only the
        /// source indexes.
        /// </summary>
        public static void Convert(byte[] srcBytes, Dictionary<MemSectionsEnum, Info> srcInfos,
                                   byte[] destBytes, Dictionary<MemSectionsEnum, Info> destInfos,
                                   int srcBytesOffset = 0)
        {
            foreach (var keyValuePair in destInfos)
            {
                // Sections missing from the source are skipped and are not cleared.
                if (!srcInfos.ContainsKey(keyValuePair.Key))
                {
                    continue;
                }

                var destInfo = keyValuePair.Value;
                var srcInfo = srcInfos[keyValuePair.Key];
                // The section lengths must match in both layouts. A mismatch throws before
                // anything is copied for that section, but sections copied earlier stay written.
                if (srcInfo.Length != destInfo.Length) { throw new Exception("ULoggerCloudConfMemHelper.Convert (2)"); }
                if (srcInfo.Index + srcBytesOffset < 0 || (srcInfo.Index + srcBytesOffset + srcInfo.Length) > srcBytes.Length) { throw new Exception("ULoggerCloudConfMemHelper.Convert (3)"); }
                if (destInfo.Index < 0 || (destInfo.Index + destInfo.Length) > destBytes.Length) { throw new Exception("ULoggerCloudConfMemHelper.Convert (4)"); }

                Array.Copy(srcBytes, srcInfo.Index + srcBytesOffset, destBytes, destInfo.Index, destInfo.Length);
            }
        }
    }
}
