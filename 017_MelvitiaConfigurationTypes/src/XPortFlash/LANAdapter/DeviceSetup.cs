using XPortFlashProtocol = Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;

namespace Melvitia.Configuration.Types.XPortFlash.LANAdapter
{
	/// <summary>
	/// device setup memory map
	/// </summary>
	public static class DeviceSetup
	{
		#region Static constants

		/// <summary>
		/// Memory map for the first family of device versions. Each entry gives the flash area, the
		/// byte offset inside that area and the byte length of one setting. Entries with Used =
		/// false carry zero offset and length and are not present on that family.
		/// </summary>
		static readonly SetupItemInfoTable SETUP_ITEM_INFO_TABLE_1
			= new SetupItemInfoTable()
			{
				{
					SetupItemId.DEVICE_CONFIGURATION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.DEVICE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 04}
				},
				{
					SetupItemId.DEVICE_TITLE,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 32, Length = 65}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 0, Length = 32}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 32, Length = 32}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 64, Length = 32}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_4,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 96, Length = 30}
				},
				{
					SetupItemId.FIRMWARE_VERSION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 78, Length = 04}
				},
				{
					SetupItemId.GATE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 12, Length = 04}
				},
				{
					SetupItemId.MASK_BITS,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 06, Length = 01}
				},
				{
					SetupItemId.READING_INTERVAL,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 94, Length = 02}
				},
				{
					SetupItemId.SERIAL_NUMBER,
					new SetupItemInfo() {Used = false, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 00}
				},
				{
					SetupItemId.SETUP_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 08, Length = 04}
				},
				{
					SetupItemId.SMTP_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 62, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 22, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 26, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 30, Length = 04}
				},
				{
					SetupItemId.SNMP_READ_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 34, Length = 14}
				},
				{
					SetupItemId.EMAIL_SENDER,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 96, Length = 30}
				},
				{
					SetupItemId.SMTP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.SNMP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				}
			};

		/// <summary>
		/// Memory map for the second family. It differs from the first in the e-mail fields:
		/// recipients 1 to 3 are longer and moved, recipient 4 is not used, the sender sits at the
		/// start of Area06 and the reading interval moves to offset 83 in Area04.
		/// </summary>
		static readonly SetupItemInfoTable SETUP_ITEM_INFO_TABLE_2
			= new SetupItemInfoTable()
			{
				{
					SetupItemId.DEVICE_CONFIGURATION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.DEVICE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 04}
				},
				{
					SetupItemId.DEVICE_TITLE,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 32, Length = 65}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 85, Length = 55}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 14, Length = 57}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 71, Length = 55}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_4,
					new SetupItemInfo() {Used = false, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 00}
				},
				{
					SetupItemId.FIRMWARE_VERSION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 78, Length = 04}
				},
				{
					SetupItemId.GATE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 12, Length = 04}
				},
				{
					SetupItemId.MASK_BITS,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 06, Length = 01}
				},
				{
					SetupItemId.READING_INTERVAL,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 83, Length = 02}
				},
				{
					SetupItemId.SERIAL_NUMBER,
					new SetupItemInfo() {Used = false, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 00}
				},
				{
					SetupItemId.SETUP_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 08, Length = 04}
				},
				{
					SetupItemId.SMTP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.SMTP_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 62, Length = 04}
				},
				{
					SetupItemId.SNMP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.SNMP_READ_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 34, Length = 14}
				},
				{
					SetupItemId.TRAP_IP_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 22, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 26, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 30, Length = 04}
				},
				{
					SetupItemId.EMAIL_SENDER,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 00, Length = 32}
				}
			};

		/// <summary>
		/// Same layout as the second table except that the serial number is present, 5 bytes at
		/// offset 95 of Area02. Keep the two tables in step when changing a shared field.
		/// </summary>
		static readonly SetupItemInfoTable SETUP_ITEM_INFO_TABLE_3
			= new SetupItemInfoTable()
			{
				{
					SetupItemId.DEVICE_CONFIGURATION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.DEVICE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 04}
				},
				{
					SetupItemId.DEVICE_TITLE,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 32, Length = 65}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 85, Length = 55}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 14, Length = 57}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 71, Length = 55}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_4,
					new SetupItemInfo() {Used = false, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 00}
				},
				{
					SetupItemId.FIRMWARE_VERSION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 78, Length = 04}
				},
				{
					SetupItemId.GATE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 12, Length = 04}
				},
				{
					SetupItemId.MASK_BITS,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 06, Length = 01}
				},
				{
					SetupItemId.READING_INTERVAL,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 83, Length = 02}
				},
				{
					SetupItemId.SERIAL_NUMBER,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area02, Position = 95, Length = 05}
				},
				{
					SetupItemId.SETUP_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 08, Length = 04}
				},
				{
					SetupItemId.SMTP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.SMTP_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 62, Length = 04}
				},
				{
					SetupItemId.SNMP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 97, Length = 02}
				},
				{
					SetupItemId.SNMP_READ_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 34, Length = 14}
				},
				{
					SetupItemId.TRAP_IP_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 22, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 26, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 30, Length = 04}
				},
				{
					SetupItemId.EMAIL_SENDER,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 00, Length = 32}
				}
			};

		/// <summary>
		/// Memory map for the fourth family. The title and the configuration word move into Area04
		/// (title 65 bytes at 0, configuration 2 bytes at 68), the recipients move into Area05 and
		/// Area06 at 57 bytes each, and the serial number sits at offset 85 of Area02.
		/// </summary>
		static readonly SetupItemInfoTable SETUP_ITEM_INFO_TABLE_4
			= new SetupItemInfoTable()
			{
				{
					SetupItemId.DEVICE_CONFIGURATION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 68, Length = 02}
				},
				{
					SetupItemId.DEVICE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 04}
				},
				{
					SetupItemId.DEVICE_TITLE,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 00, Length = 65}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 64, Length = 57}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 00, Length = 57}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area06, Position = 57, Length = 57}
				},
				{
					SetupItemId.EMAIL_RECIPIENT_4,
					new SetupItemInfo() {Used = false, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 00, Length = 00}
				},
				{
					SetupItemId.FIRMWARE_VERSION,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 78, Length = 04}
				},
				{
					SetupItemId.GATE_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 12, Length = 04}
				},
				{
					SetupItemId.MASK_BITS,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 06, Length = 01}
				},
				{
					SetupItemId.READING_INTERVAL,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 83, Length = 02}
				},
				{
					SetupItemId.SERIAL_NUMBER,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area02, Position = 85, Length = 05}
				},
				{
					SetupItemId.SETUP_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 08, Length = 04}
				},
				{
					SetupItemId.SMTP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 68, Length = 02}
				},
				{
					SetupItemId.SMTP_IP,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 62, Length = 04}
				},
				{
					SetupItemId.SNMP_ENABLED,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 68, Length = 02}
				},
				{
					SetupItemId.SNMP_READ_PASSWORD,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 34, Length = 14}
				},
				{
					SetupItemId.TRAP_IP_1,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 22, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_2,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 26, Length = 04}
				},
				{
					SetupItemId.TRAP_IP_3,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area00, Position = 30, Length = 04}
				},
				{
					SetupItemId.EMAIL_SENDER,
					new SetupItemInfo() {Used = true, Area = XPortFlashProtocol.AreaEnum.Area05, Position = 32, Length = 32}
				}
			};

		#endregion

		#region Constants

		/// <summary>
		/// Area holding the IP addresses, mask bits, passwords and trap addresses; every table
		/// places those fields in Area00 at the same offsets.
		/// </summary>
		public const XPortFlashProtocol.AreaEnum COMMUNICATION_SETUP_AREA = XPortFlashProtocol.AreaEnum.Area00;

		#endregion

		#region Static variables

		/// <summary>
		/// Firmware version location used before the device version is known. Every table gives the
		/// same Area04, offset 78, 4 bytes, so it can be read first and then used to pick a table;
		/// changing it here without changing the tables, or the reverse, breaks that lookup.
		/// </summary>
		public static SetupItemInfo SetupItemInfoFirmware
			= new SetupItemInfo()
			{
				Used = true, Area = XPortFlashProtocol.AreaEnum.Area04, Position = 78, Length = 04
			};

		/// <summary>
		/// Tablica tablic setup item info
		/// </summary>
		public static SetupItemInfoTables SetupItemInfoTables
			= new SetupItemInfoTables()
			{
				{0x02030101u, SETUP_ITEM_INFO_TABLE_1},
				{0x02030102u, SETUP_ITEM_INFO_TABLE_1},
				{0x02030103u, SETUP_ITEM_INFO_TABLE_1},
				{0x02030104u, SETUP_ITEM_INFO_TABLE_1},
				{0x02030105u, SETUP_ITEM_INFO_TABLE_1},

				{0x02030200u, SETUP_ITEM_INFO_TABLE_2},
				{0x02030201u, SETUP_ITEM_INFO_TABLE_2},
				{0x02040300u, SETUP_ITEM_INFO_TABLE_2},
				{0x02040301u, SETUP_ITEM_INFO_TABLE_2},
				{0x02040302u, SETUP_ITEM_INFO_TABLE_3},
				{0x02050200u, SETUP_ITEM_INFO_TABLE_4},
				{0x02050201u, SETUP_ITEM_INFO_TABLE_4},
				{0x02050202u, SETUP_ITEM_INFO_TABLE_4},
			};

		#endregion
	}
}
