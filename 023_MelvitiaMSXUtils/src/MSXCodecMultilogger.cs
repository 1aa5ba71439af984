using System;
using System.Collections.Generic;
namespace Melvitia.MSXUtils
{
	/// Codec of the Multilogger variant of the <b>Multilogger Stream
	/// eXchange</b> (MSX) format.
	public static class MSXCodecMultilogger
	{
		private const string EM_ARG_NULL = "Argument '{0}' must not be null.";
		private const string EM_ARG_NEG = "Argument '{0}' must not "
			+ "be negative.";
		private const string EM_VAL_OVERFLOW = "Value '{0}' exceeds the data "
			+ "type range.";
		private const string EM_IDX_OUT_OF = "Array index {0} is out of "
			+ "bounds.";
		private const string EM_VAL_OUT_OF = "Value {0} is out of range.";

		private static readonly HashSet<ushort> MS_BLOCK_TYPES =
			new HashSet<ushort>(new ushort[] {0, 1, 2, 3, 256});

		private const ushort BLOCK_PC_INFO = 0x0020;
		private const ushort BLOCK_DEV_CONF = 0x0021;
		private const ushort BLOCK_DEV_DATA = 0x0022;
		private const ushort BLOCK_DEV_INFO = 0x0023;
		private const ushort BLOCK_EXTENDED = 0x0200;
		private const ushort BLOCK_UNUSED = 0xFFFF;

		private static readonly ushort[] BLOCK_TYPES = new ushort[] {
			BLOCK_PC_INFO,
			BLOCK_DEV_CONF,
			BLOCK_DEV_DATA,
			BLOCK_DEV_INFO,
			BLOCK_EXTENDED
		};

		private static readonly ushort[] COUNT_LINES = new ushort[] {
			0x0010,
			0x1000,
			0x0100,
			0x0000,
			0x0000
		};

		private const byte HEADER_SIZE = 16;
		private const byte LINE_SIZE = 16;

		private const int MAX_DATA_SIZE = 0x7FFFFFF0;

		/// The first version stored in a block.
		public const ushort BLOCK_FIRST_VERSION = 0x0000;

		private static void CheckArray(byte[] array, int index, int length,
			string arrayName, string indexName, string lengthName)
		{
			if (array == null)
			{
				throw new ArgumentException(
					String.Format(EM_ARG_NULL, arrayName));
			}

			if (index < 0 || index > array.Length)
			{
				throw new ArgumentException(
					String.Format(EM_IDX_OUT_OF, indexName));
			}

			if (length < 0)
			{
				throw new ArgumentException(
					String.Format(EM_ARG_NEG, lengthName));
			}

			if (length != 0 && index == array.Length)
			{
				throw new ArgumentException(
					String.Format(EM_IDX_OUT_OF, indexName));
			}

			// Check for integer overflow.

			if (index > Int32.MaxValue - length)
			{
				throw new ArgumentException(String.Format(EM_VAL_OVERFLOW,
						indexName + lengthName));
			}

			if (index + length > array.Length)
			{
				throw new ArgumentException(
					String.Format(EM_IDX_OUT_OF, indexName + lengthName));
			}
		}

		private static bool CanBeIncreased(int value, int increment,
			int maximum)
		{
			return (maximum >= increment) && (maximum - increment >= value);
		}

		private static int GetBlockSize(int dataSize)
		{
			int rem = dataSize % LINE_SIZE;

			return (rem == 0) ? dataSize : dataSize + (LINE_SIZE - rem);
		}

		// Decode functions ---------------------------------------------------

		/// Decodes the specified <tt>block</tt> with the contents of the
		/// Multilogger variant of the <b>Multilogger Stream eXchange</b> (MSX)
		/// format.
		/// <param name="block">A <b>Multilogger MSX-BLOCK</b> to decode.</param>
		/// <param name="pcInfo">
		/// A buffer for the contents of the <tt>PC INFO</tt> block, or
		/// <tt>null</tt>.
		/// </param>
		/// <param name="pcInfoIndex">The index for <tt>pcInfo</tt>.</param>
		/// <param name="pcInfoLength">
		/// The size of the <tt>PC INFO</tt> block, or zero.
		/// </param>
		/// <param name="devConf">
		/// A buffer for the contents of the <tt>DEVICE CONFIG</tt> block, or
		/// <tt>null</tt>.
		/// </param>
		/// <param name="devConfIndex">The index for <tt>devConf</tt>.</param>
		/// <param name="devConfLength">
		/// The size of the <tt>DEVICE CONFIG</tt> block, or zero.
		/// </param>
		/// <param name="devData">
		/// A buffer for the contents of the <tt>DEVICE DATA</tt> block, or
		/// <tt>null</tt>.
		/// </param>
		/// <param name="devDataIndex">The index for <tt>devData</tt>.</param>
		/// <param name="devDataLength">
		/// The size of the <tt>DEVICE DATA</tt> block, or zero.
		/// </param>
		/// <param name="devInfo">
		/// A buffer for the contents of the <tt>DEVICE INFO</tt> block, or
		/// <tt>null</tt>.
		/// </param>
		/// <param name="devInfoIndex">The index for <tt>devInfo</tt>.</param>
		/// <param name="devInfoLength">
		/// The size of the <tt>DEVICE INFO</tt> block, or zero.
		/// </param>
		/// <param name="pcInfoVersion">
		/// The version of the <tt>PC INFO</tt> block, or zero.
		/// </param>
		/// <param name="devConfVersion">
		/// The version of the <tt>DEVICE CONFIG</tt> block, or zero.
		/// </param>
		/// <param name="devDataVersion">
		/// The version of the <tt>DEVICE DATA</tt> block, or zero.
		/// </param>
		/// <param name="devInfoVersion">
		/// The version of the <tt>DEVICE INFO</tt> block, or zero.
		/// </param>
		/// <returns>Error codes describing the first error during the
		/// operation or <tt>MSXErrorCodes.NoError</tt>.</returns>
		public static MSXErrorCodes Decode(
			// Input buffer (MSX).
			byte[] msx, int msxIndex, int msxLength,
			// Output buffer (pcInfo).
			byte[] pcInfo, int pcInfoIndex, out int pcInfoLength,
			// Output buffer (devConf).
			byte[] devConf, int devConfIndex, out int devConfLength,
			// Output buffer (devData).
			byte[] devData, int devDataIndex, out int devDataLength,
			// Output buffer (devInfo).
			byte[] devInfo, int devInfoIndex, out int devInfoLength,
			// Version of each buffer.
			out ushort pcInfoVersion, out ushort devConfVersion,
			out ushort devDataVersion, out ushort devInfoVersion)
		{
			CheckArray(msx, msxIndex, msxLength, "msx", "msxIndex",
				"msxLength");

			MSXErrorCodes error = MSXErrorCodes.NoError;

			// Set default outputs.

			pcInfoLength = 0;
			devConfLength = 0;
			devDataLength = 0;
			devInfoLength = 0;
			pcInfoVersion = 0;
			devConfVersion = 0;
			devDataVersion = 0;
			devInfoVersion = 0;

			// Process lines in the buffer.

			int	msxTail = msxIndex + msxLength;

			while (msxIndex < msxTail)
			{
				int dataSize; // Number of bytes of data.
				ushort blockType; // Type of block: PC, DEV-CONFIG, ...
				ushort blockVersion; // Version of the block.

				error = DecodeHeader(msx, msxIndex, msxTail,
					out dataSize, out blockType, out blockVersion);

				if (error != MSXErrorCodes.NoError)
				{
					msxIndex = msxTail;

					continue;
				}

				msxIndex += HEADER_SIZE;

				switch (blockType)
				{
					case BLOCK_PC_INFO:
						error = DecodeData(msx, ref msxIndex, msxTail,
							pcInfo, ref pcInfoIndex, dataSize,
							ref pcInfoLength);
						if (error != MSXErrorCodes.NoError)
						{
							continue;
						}

						pcInfoVersion = blockVersion;

						break;

					case BLOCK_DEV_CONF:
						error = DecodeData(msx, ref msxIndex, msxTail,
							devConf, ref devConfIndex, dataSize,
							ref devConfLength);
						if (error != MSXErrorCodes.NoError)
						{
							continue;
						}

						devConfVersion = blockVersion;

						break;

					case BLOCK_DEV_DATA:
						error = DecodeData(msx, ref msxIndex, msxTail,
							devData, ref devDataIndex, dataSize,
							ref devDataLength);
						if (error != MSXErrorCodes.NoError)
						{
							continue;
						}

						devDataVersion = blockVersion;

						break;

					case BLOCK_DEV_INFO:
						error = DecodeData(msx, ref msxIndex, msxTail,
							devInfo, ref devInfoIndex, dataSize,
							ref devInfoLength);
						if (error != MSXErrorCodes.NoError)
						{
							continue;
						}

						devInfoVersion = blockVersion;

						break;

					default:
						error = MSXErrorCodes.UnsupportedBlock;
						break;
				}

			}

			return error;
		}

		private static MSXErrorCodes DecodeHeader(byte[] msx, int msxIndex,
			int msxTail, out int dataSize, out ushort blockType,
			out ushort blockVersion)
		{
			// Set default outputs.

			dataSize = 0;
			blockType = MSXCodecMultilogger.BLOCK_UNUSED;
			blockVersion = MSXCodecMultilogger.BLOCK_FIRST_VERSION;

			// Check for remaining bytes in the input buffer.

			if (!CanBeIncreased(msxIndex, HEADER_SIZE, msxTail))
			{
				return MSXErrorCodes.IncompleteHeader;
			}

			// Check the identifier.

			if (msx[msxIndex + 0x00] != 0x00 || msx[msxIndex + 0x01] != 0xFF)
			{
				return MSXErrorCodes.InvalidIdentifier;
			}

			// Extract the block type.

			ushort localBlockType = blockType = (ushort)(
				(msx[msxIndex + 0x02] << 8) | (msx[msxIndex + 0x03]));

			int idx = Array.FindIndex(BLOCK_TYPES, (ushort bt) => {
				return bt == localBlockType;
			});

			// Check the block type.

			if (idx < 0)
			{
				// Block numbers 0-3 and 256 are reserved to Mobile Sync and
				// Multisens.

				if (MS_BLOCK_TYPES.Contains(localBlockType))
				{
					return MSXErrorCodes.DeviceMSBlock;
				}

				return MSXErrorCodes.UnsupportedBlock;
			}

			// Extract the version and the size.

			if (localBlockType != BLOCK_EXTENDED)
			{
				int countLines = (msx[msxIndex + 0x04] << 8)
					| (msx[msxIndex + 0x05]);

				dataSize = HEADER_SIZE * countLines;

				// Check the count of lines from MSX-HEADER.

				if (countLines != COUNT_LINES[idx])
				{
					return MSXErrorCodes.UnexpectedCountLines;
				}
			}
			else
			{
				// Extract the block type, version and size.

				localBlockType = blockType = (ushort)(
					(msx[msxIndex + 0x04] << 8) | (msx[msxIndex + 0x05]));

				// Check the block type.

				idx = Array.FindIndex(BLOCK_TYPES, (ushort bt) => {
					return bt == localBlockType;
				});

				if (idx < 0 || localBlockType == BLOCK_EXTENDED)
				{
					return MSXErrorCodes.UnsupportedBlock;
				}

				// Extract the version.

				blockVersion = (ushort)((msx[msxIndex + 0x06] << 8)
					| (msx[msxIndex + 0x07]));

				// Extract the data size.

				dataSize = (msx[msxIndex + 0x08] << 24)
					| (msx[msxIndex + 0x09] << 16)
					| (msx[msxIndex + 0x0A] << 8)
					| (msx[msxIndex + 0x0B] << 0);

				// Check if the data size is negative.

				if (dataSize < 0)
				{
					dataSize = 0;

					return MSXErrorCodes.NegativeDataSize;
				}

				// Check if the data size is too large.

				if (dataSize > MAX_DATA_SIZE)
				{
					return MSXErrorCodes.ExceededDataSize;
				}
			}

			return MSXErrorCodes.NoError;
		}

		private static MSXErrorCodes DecodeData(byte[] msx, ref int msxIndex,
			int msxTail, byte[] data, ref int dataIndex, int dataSize,
			ref int dataLength)
		{
			// Calculate the block size (multiple of LINE_SIZE).

			int blockSize = GetBlockSize(dataSize);

			// Check for remaining bytes in the input buffer.

			if (!CanBeIncreased(msxIndex, blockSize, msxTail))
			{
				msxIndex = msxTail; // Skip the remaining bytes, just in case.

				return MSXErrorCodes.IncompleteData;
			}

			if (!CanBeIncreased(dataLength, dataSize, Int32.MaxValue))
			{
				msxIndex = msxTail;

				return MSXErrorCodes.ExceededOutputBufferLength;
			}

			// Check if 'data' is available, copy the contents if it exists.

			if (data != null)
			{
				if (!CanBeIncreased(dataIndex, dataSize, data.Length))
				{
					msxIndex = msxTail;

					return MSXErrorCodes.TooSmallOutputBuffer;
				}

				Array.Copy(msx, msxIndex, data, dataIndex, dataSize);

				dataIndex += dataSize;
			}

			// Skip the data in the input buffer.

			msxIndex += blockSize;

			dataLength += dataSize;

			return MSXErrorCodes.NoError;
		}

		// Encode functions ---------------------------------------------------

		/// Encodes the specified buffers into the Multilogger variant of the
		/// <b>Multilogger Stream eXchange</b> (MSX) format.
		/// <param name="pcInfo">The contents of the <tt>PC INFO</tt> block.
		/// </param>
		/// <param name="pcInfoIndex">The index for <tt>pcInfo</tt>.</param>
		/// <param name="pcInfoLength">
		/// The size of the <tt>PC INFO</tt> block, or zero.
		/// </param>
		/// <param name="devConf">
		/// The contents of the <tt>DEVICE CONFIG</tt> block.
		/// </param>
		/// <param name="devConfIndex">The index for <tt>devConf</tt>.</param>
		/// <param name="devConfLength">
		/// The size of the <tt>DEVICE CONFIG</tt> block, or zero.
		/// </param>
		/// <param name="devData">
		/// The contents of the <tt>DEVICE DATA</tt> block.
		/// </param>
		/// <param name="devDataIndex">The index for <tt>devData</tt>.</param>
		/// <param name="devDataLength">
		/// The size of the <tt>DEVICE DATA</tt> block, or zero.
		/// </param>
		/// <param name="devInfo">
		/// The contents of the <tt>DEVICE INFO</tt> block.
		/// </param>
		/// <param name="devInfoIndex">The index for <tt>devInfo</tt>.</param>
		/// <param name="devInfoLength">
		/// The size of the <tt>DEVICE INFO</tt> block, or zero.
		/// </param>
		/// <param name="pcInfoVersion">
		/// The version of the <tt>PC INFO</tt> block.
		/// </param>
		/// <param name="devConfVersion">
		/// The version of the <tt>DEVICE CONFIG</tt> block.
		/// </param>
		/// <param name="devDataVersion">
		/// The version of the <tt>DEVICE DATA</tt> block.
		/// </param>
		/// <param name="devInfoVersion">
		/// The version of the <tt>DEVICE INFO</tt> block.
		/// </param>
		/// <param name="msx">
		/// A buffer for the resulting Multilogger MSX, or <tt>null</tt>.
		/// </param>
		/// <param name="msxIndex">The index for <tt>msx</tt>.</param>
		/// <param name="msxLength">Size of the resulting <tt>msx</tt>.</param>
		/// <returns>Error codes describing the first error during the
		/// operation or <tt>MSXErrorCodes.NoError</tt>.</returns>
		public static MSXErrorCodes Encode(
			// Input buffer (pcInfo).
			byte[] pcInfo, int pcInfoIndex, int pcInfoLength,
			// Input buffer (devConf).
			byte[] devConf, int devConfIndex, int devConfLength,
			// Input buffer (devData).
			byte[] devData, int devDataIndex, int devDataLength,
			// Input buffer (devInfo).
			byte[] devInfo, int devInfoIndex, int devInfoLength,
			// Version of each buffer.
			ushort pcInfoVersion, ushort devConfVersion, ushort devDataVersion,
			ushort devInfoVersion,
			// Output buffer (msx).
			byte[] msx, int msxIndex, out int msxLength)
		{
			CheckArray(pcInfo, pcInfoIndex, pcInfoLength, "pcInfo",
				"pcInfoIndex", "pcInfoLength");
			CheckArray(devConf, devConfIndex, devConfLength, "devConf",
				"devConfIndex", "devConfLength");
			CheckArray(devData, devDataIndex, devDataLength, "devData",
				"devDataIndex", "devDataLength");
			CheckArray(devInfo, devInfoIndex, devInfoLength, "devInfo",
				"devInfoIndex", "devInfoLength");

			// Set default output.

			msxLength = 0;

			MSXErrorCodes error = EncodeBlock(BLOCK_PC_INFO, pcInfoVersion,
				pcInfo, ref pcInfoIndex, pcInfoLength,
				msx, ref msxIndex, ref msxLength);

			if (error != MSXErrorCodes.NoError)
			{
				return error;
			}

			error = EncodeBlock(BLOCK_DEV_CONF, devConfVersion,
				devConf, ref devConfIndex, devConfLength,
				msx, ref msxIndex, ref msxLength);

			if (error != MSXErrorCodes.NoError)
			{
				return error;
			}

			error = EncodeBlock(BLOCK_DEV_DATA, devDataVersion,
				devData, ref devDataIndex, devDataLength,
				msx, ref msxIndex, ref msxLength);

			if (error != MSXErrorCodes.NoError)
			{
				return error;
			}

			error = EncodeBlock(BLOCK_DEV_INFO, devInfoVersion,
				devInfo, ref devInfoIndex, devInfoLength,
				msx, ref msxIndex, ref msxLength);

			return error;
		}
		private static MSXErrorCodes EncodeBlock(ushort blockType,
			ushort blockVersion,
			byte[] data, ref int dataIndex, int dataSize,
			byte[] msx, ref int msxIndex, ref int msxLength)
		{
			if (dataSize > MAX_DATA_SIZE)
			{
				return MSXErrorCodes.ExceededDataSize;
			}

			int blockSize = GetBlockSize(dataSize);

			// Check if the block data size can be aligned.

			if (!CanBeIncreased(blockSize, HEADER_SIZE, Int32.MaxValue))
			{
				return MSXErrorCodes.ExceededOutputBufferLength;
			}

			// Calculate the length of the block MSX.

			int blockMSXSize = blockSize + HEADER_SIZE;

			// Check if the block MSX can be wrote to output buffer.

			if (!CanBeIncreased(msxLength, blockMSXSize, Int32.MaxValue))
			{
				return MSXErrorCodes.ExceededOutputBufferLength;
			}

			// Write to the output buffer, if it is available.

			if (msx != null)
			{
				// Check if there is available space in the output buffer.

				if (!CanBeIncreased(msxIndex, blockMSXSize, msx.Length))
				{
					return MSXErrorCodes.TooSmallOutputBuffer;
				}

				msx[msxIndex++] = 0x00;
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0x02;
				msx[msxIndex++] = 0x00;
				msx[msxIndex++] = (byte)(blockType >> 0x08);
				msx[msxIndex++] = (byte)(blockType & 0x00FF);
				msx[msxIndex++] = (byte)(blockVersion >> 0x08);
				msx[msxIndex++] = (byte)(blockVersion & 0x00FF);
				msx[msxIndex++] = (byte)((dataSize >> 0x18) & 0x00FF);
				msx[msxIndex++] = (byte)((dataSize >> 0x10) & 0x00FF);
				msx[msxIndex++] = (byte)((dataSize >> 0x08) & 0x00FF);
				msx[msxIndex++] = (byte)((dataSize) & 0x00FF);
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0xFF;

				Array.Copy(data, dataIndex, msx, msxIndex, dataSize);
				// Pad the line with 0xFF values.

				int blockPad = msxIndex + blockSize;

				msxIndex += dataSize;

				while (msxIndex < blockPad)
				{
					msx[msxIndex++] = 0xFF;
				}
			}

			// Update the length, no matter the output format.

			msxLength += blockMSXSize;

			return MSXErrorCodes.NoError;
		}
	}
}
