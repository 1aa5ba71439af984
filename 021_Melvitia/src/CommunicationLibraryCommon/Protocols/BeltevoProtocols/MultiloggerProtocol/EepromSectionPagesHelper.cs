using System;
using System.Collections;
using System.Collections.Generic;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    /// <summary>
    /// The Multilogger configuration memory (EEPROM): 64 KiB in 256 pages of 256 bytes, read and written
    /// page by page at the address {0x81, 0x00, page, offset}, and which pages hold each section.
    /// Page 0 holds what the device was made with and its configuration number; the PC never writes it.
    /// Pages 1 to 5 are what a record's extended page header carries (global part and channels).
    /// The bytes inside the pages: Melvitia.Configuration.Builder.Multilogger.MultiloggerEepromLayout (002).
    /// </summary>
    public static class EepromSectionPagesHelper
    {
        public const int PAGE_LENGTH = 256;
        public const int PAGES_COUNT = 256;
        public const int EEPROM_LENGTH = PAGE_LENGTH * PAGES_COUNT;

        /// <summary>Serial number, model, kind, hardware options; NConf (BCD 01..99) at its last byte.</summary>
        public const int PAGE_PRODUCTION = 0;
        public const int NCONF_ADDRESS = PAGE_PRODUCTION * PAGE_LENGTH + 255;
        /// <summary>Record and time settings, sensors, PINs, binary state texts, inputs.</summary>
        public const int PAGE_GLOBAL = 1;
        /// <summary>16 channels of 64 bytes.</summary>
        public const int PAGE_CHANNELS = 2;
        public const int CHANNEL_LENGTH = 64;
        public const int CHANNELS_COUNT = 16;
        /// <summary>Device settings: signals, alarms, terminal, power, calibration, modem.</summary>
        public const int PAGE_DEVICE = 6;
        /// <summary>Users and their PINs.</summary>
        public const int PAGE_USERS = 7;
        /// <summary>Per channel recalculation and user calibration, 64 bytes a channel.</summary>
        public const int PAGE_CHANNEL_COMPUTE = 8;
        /// <summary>LAN module: addresses, services, DataLink, SOAP (4 pages).</summary>
        public const int PAGE_XPORT = 12;
        /// <summary>E-mail: settings, recipients, what is sent to whom (12 pages).</summary>
        public const int PAGE_EMAIL = 16;
        public const int PAGE_DESCRIPTION = 28;

        private static readonly Dictionary<EepromSectionsEnum, int[]> sectionPages = new Dictionary<EepromSectionsEnum, int[]>
        {
            { EepromSectionsEnum.SerialNumber, new[] { PAGE_PRODUCTION } },
            { EepromSectionsEnum.DeviceConfNumber, new[] { PAGE_PRODUCTION } },
            { EepromSectionsEnum.ProductionModelCode, new[] { PAGE_PRODUCTION } },
            { EepromSectionsEnum.CtsID, new[] { PAGE_PRODUCTION } },
            { EepromSectionsEnum.NVParameters, new[] { PAGE_GLOBAL, PAGE_DEVICE, PAGE_USERS } },
            { EepromSectionsEnum.TimeSettings, new[] { PAGE_GLOBAL } },
            { EepromSectionsEnum.Sensor, new[] { PAGE_GLOBAL } },
            { EepromSectionsEnum.InputSetting, new[] { PAGE_GLOBAL } },
            { EepromSectionsEnum.DigitalBinaryInputSetting, new[] { PAGE_GLOBAL } },
            { EepromSectionsEnum.NumericalChannels, Range(PAGE_CHANNELS, 4) },
            { EepromSectionsEnum.BooleanChannels, Range(PAGE_CHANNELS, 4) },
            { EepromSectionsEnum.ChannelCompute, Range(PAGE_CHANNEL_COMPUTE, 4) },
            { EepromSectionsEnum.XPort, Range(PAGE_XPORT, 4) },
            { EepromSectionsEnum.EMail, Range(PAGE_EMAIL, 12) },
            { EepromSectionsEnum.DeviceDescription, new[] { PAGE_DESCRIPTION } },
            // what decoding a record needs besides its own page headers
            { EepromSectionsEnum.RecFlBegin, new[] { PAGE_PRODUCTION, PAGE_GLOBAL, 2, 3, 4, 5, PAGE_DESCRIPTION } },
            // ExternalUnitProtection, FanProtection and SensorVariant: the Multilogger has none of them
        };

        private static int[] Range(int first, int count)
        {
            int[] pages = new int[count];
            for (int i = 0; i < count; i++) pages[i] = first + i;
            return pages;
        }

        /// <summary>
        /// One flag per page (256), set for each page that holds any of the sections.
        /// </summary>
        public static BitArray GetPageFlags(EepromSectionsEnum sections)
        {
            BitArray flags = new BitArray(PAGES_COUNT);
            foreach (KeyValuePair<EepromSectionsEnum, int[]> item in sectionPages)
            {
                if ((sections & item.Key) != 0)
                {
                    foreach (int page in item.Value) flags[page] = true;
                }
            }
            return flags;
        }

        /// <summary>
        /// Length of image the sections need: up to the end of the last page they hold.
        /// </summary>
        public static int GetNeededLength(EepromSectionsEnum sections)
        {
            BitArray flags = GetPageFlags(sections);
            for (int page = PAGES_COUNT - 1; page >= 0; page--)
            {
                if (flags[page]) return (page + 1) * PAGE_LENGTH;
            }
            return 0;
        }
    }
}
