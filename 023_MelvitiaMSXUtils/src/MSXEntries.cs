using Melvitia.MSXUtils.Constants;
using System;
using System.Collections.Generic;
using System.IO;

namespace Melvitia.MSXUtils
{

	public abstract class MSXEntries
	{
		public string FileName { get; private set; }

		public MSXBlock PCInfoBlock 
		{
			get
			{
				// Returns null instead of throwing when this block type was never added.
				if (!blocks.ContainsKey(BlockTypesEnum.COMMON_PC_INFO)) return null;
				return blocks[BlockTypesEnum.COMMON_PC_INFO];
			}
			set
			{
				if (blocks.ContainsKey(BlockTypesEnum.COMMON_PC_INFO)) blocks[BlockTypesEnum.COMMON_PC_INFO] = value;
				else blocks.Add(BlockTypesEnum.COMMON_PC_INFO, value);
			}
		}

		public MSXBlock RecInfoBlock
		{
			get
			{
				if (!blocks.ContainsKey(BlockTypesEnum.COMMON_RECORD_INFO)) return null;
				return blocks[BlockTypesEnum.COMMON_RECORD_INFO];
			}
			set
			{
				if (blocks.ContainsKey(BlockTypesEnum.COMMON_RECORD_INFO)) blocks[BlockTypesEnum.COMMON_RECORD_INFO] = value;
				else blocks.Add(BlockTypesEnum.COMMON_RECORD_INFO, value);
			}
		}

		public MSXBlock DevConfBlock
		{
			get
			{
				if (!blocks.ContainsKey(DevConfBlockTypeConst)) return null;
				return blocks[DevConfBlockTypeConst];
			}
			set
			{
				if (blocks.ContainsKey(DevConfBlockTypeConst)) blocks[DevConfBlockTypeConst] = value;
				else blocks.Add(DevConfBlockTypeConst, value);
			}
		}

		public MSXBlock DevDataBlock
		{
			get
			{
				if (!blocks.ContainsKey(DevDataBlockTypeConst)) return null;
				return blocks[DevDataBlockTypeConst];
			}
			set
			{
				if (blocks.ContainsKey(DevDataBlockTypeConst)) blocks[DevDataBlockTypeConst] = value;
				else blocks.Add(DevDataBlockTypeConst, value);
			}
		}

		public MSXBlock DevInfoBlock
		{
			get
			{
				if (!blocks.ContainsKey(DevInfoBlockTypeConst)) return null;
				return blocks[DevInfoBlockTypeConst];
			}
			set
			{
				if (blocks.ContainsKey(DevInfoBlockTypeConst)) blocks[DevInfoBlockTypeConst] = value;
				else blocks.Add(DevInfoBlockTypeConst, value);
			}
		}

		protected MSXEntries(string fileName, byte[] rawPCInfo)
		{
			// The parameter name in the exception differs from the actual parameter name
			// rawPCInfo.
			if (rawPCInfo == null) throw new ArgumentNullException("rawPCInfoBlock");
			this.FileName = fileName;
			blocks = new Dictionary<BlockTypesEnum, MSXBlock>();
			// PCInfo and RecInfo entries exist before InitializeBlocks runs, so AssignBlocks and
			// ToByteArray always see them. RecInfo keeps null data unless the three-argument
			// constructor supplies it.
			blocks.Add(BlockTypesEnum.COMMON_PC_INFO, new MSXBlock(1, null));
			blocks.Add(BlockTypesEnum.COMMON_RECORD_INFO, new MSXBlock(1, null));
			// Derived classes add their device blocks here, and this runs before the PCInfo data
			// is set.
			InitializeBlocks();
			this.PCInfoBlock = new MSXBlock(1, rawPCInfo);
		}

		protected MSXEntries(string filename, byte[] rawPCInfo, byte[] rawRecInfo) : this(filename, rawPCInfo)
		{
			if (rawRecInfo != null) this.RecInfoBlock = new MSXBlock(1, rawRecInfo);
		}

		/// <summary>
		/// Only block types already present are replaced, so unknown keys in blocksToAssign are
		/// silently dropped.
		/// </summary>
		internal void AssignBlocks(Dictionary<BlockTypesEnum, MSXBlock> blocksToAssign)
		{
			foreach (var o in blocksToAssign)
			{
				if (this.blocks.ContainsKey(o.Key)) this.blocks[o.Key] = o.Value;
			}
		}

		public static string MakePath(string root, int serialNumber)
		{
			// Serial numbers are zero-padded to 8 digits, so 42 becomes "00000042".
			string subfolder = serialNumber.ToString().PadLeft(8, '0');
			return Path.Combine(root, subfolder);
		}

		public static string MakePath(string root, string subfolder)
		{
			// *** Generate valid filename
			string invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()));
			System.Text.RegularExpressions.Regex invalidRegStr = new System.Text.RegularExpressions.Regex(string.Format(@"[{0}]", invalidChars));
			// Every invalid file or path character is removed, not replaced, so the subfolder may
			// end up shorter or empty.
			subfolder = invalidRegStr.Replace(subfolder, "");
			return Path.Combine(root, subfolder);
		}

		public static string MakeFileName(int serialNumber, DateTime dateTime)
		{
			string sn = serialNumber.ToString().PadLeft(8, '0');
			// Components are padded to at least two digits, so serial 42 at 5 Mar 2021 07:08:09
			// gives "00000042_20210305_070809.msx".
			return
				string.Format("{0}_{1:00}{2:00}{3:00}_{4:00}{5:00}{6:00}.msx",
					sn, dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute,
					dateTime.Second);
		}

		public static string MakeFileName(string path, int serialNumber, DateTime dateTime)
		{
			string filename = MakeFileName(serialNumber, dateTime);

			// Combine the two
			return Path.Combine(path, filename);
		}

		public MSXErrorCodes ToByteArray(out byte[] data)
		{
			data = null;
			int bytesToEncode = 0;
			foreach (KeyValuePair<BlockTypesEnum, MSXBlock> o in blocks)
			{
				// Data has to be pre-padded
				if (o.Value.Data == null) o.Value.Data = new byte[0];
				// Each block's data is zero-padded up to a multiple of 16 bytes, and the padded
				// array replaces the block's own Data. For example, 20 bytes grow to 32, 32 stay
				// 32 and null becomes an empty array.
				int rem = o.Value.Data.Length % 16;
				if (rem != 0)
				{
					byte[] d = new byte[o.Value.Data.Length + (16 - rem)];
					Array.Copy(o.Value.Data, d, o.Value.Data.Length);
					o.Value.Data = d;
				}
				// Every block takes 16 bytes plus its padded data, so a block with 20 data bytes
				// reserves 48 bytes.
				bytesToEncode += 16 + o.Value.Data.Length;
			}
			data = new byte[bytesToEncode];
			// The buffer must already be sized and the blocks padded, because Encode receives both
			// as they stand here.
			return MSXCodec.Encode(this.blocks, ref data);
		}

		protected Dictionary<BlockTypesEnum, MSXBlock> blocks { get; set; }

		public abstract MSXDevType DevType { get; }

		protected abstract BlockTypesEnum DevConfBlockTypeConst { get; }

		protected abstract BlockTypesEnum DevDataBlockTypeConst { get; }

		protected abstract BlockTypesEnum DevInfoBlockTypeConst { get; }

		public abstract Melvitia.Types.FirmwareMelvitiaType Firmware { get; }

		protected abstract void InitializeBlocks();
	}
}
