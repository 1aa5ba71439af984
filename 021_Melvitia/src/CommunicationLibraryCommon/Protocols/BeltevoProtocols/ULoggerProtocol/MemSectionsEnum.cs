using System;
using System.Collections.Generic;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.ULoggerProtocol
{
    /// <summary>
    /// Sections of ULogger configuration memory
    /// </summary>
    [Flags]
    public enum MemSectionsEnum
    {
        InfoBA = 0x01,

        InfoDC = 0x02,

        Glob = 0x04,

        InputCh = 0x08,

        Ethernet = 0x10,

        Modem = 0x20,

        SW = 0x40,

        Full = InfoBA | InfoDC | Glob | InputCh | Ethernet | Modem | SW
    }

    /// <summary>
    /// Where the configuration sections lie: in the µC info flash (InfoBADCMapTable)
    /// and in the first 64 kB of the configuration flash, counted in pages (Flash1st64kBMapTable)
    /// </summary>
    public static class ULoggerConfMemSectionPagesHelper
    {
        public static readonly Dictionary<MemSectionsEnum, Section> InfoBADCMapTable = new Dictionary<MemSectionsEnum, Section>
        {
            { MemSectionsEnum.InfoBA, new Section(0, 0, 2 * Consts.µC_INFO_FLASH_AREA_LEN) },
            { MemSectionsEnum.InfoDC, new Section(2, 2 * Consts.µC_INFO_FLASH_AREA_LEN, 2 * Consts.µC_INFO_FLASH_AREA_LEN) }
        };

        public static readonly Dictionary<MemSectionsEnum, Section> Flash1st64kBMapTable = new Dictionary<MemSectionsEnum, Section>
        {
            { MemSectionsEnum.Glob, new Section(0x0000, 0x0000, 0x0400) },
            { MemSectionsEnum.InputCh, new Section(0x0400, 0x0400, 0x1000) },
            { MemSectionsEnum.Ethernet, new Section(0x1400, 0x1400, 0x0200) },
            { MemSectionsEnum.Modem, new Section(0x1600, 0x1600, 0x0400) },
            { MemSectionsEnum.SW, new Section(0x1A00, 0x1A00, 0x0600) }
        };
    }
}
