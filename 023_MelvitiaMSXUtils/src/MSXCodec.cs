/*
 * Converts between a flat byte buffer and a dictionary of typed blocks, and reads a fixed 288-byte
 * record-information layout. Each block is a 16-byte header followed by its data, padded with 0xFF
 * up to a multiple of 16 bytes. The header holds the 0x00 0xFF marker, the extended flag, the
 * type, the version and a big-endian data size, and ends in four 0xFF bytes. Decode walks the
 * buffer one header at a time, checks that all non-common blocks belong to one device family, and
 * stops at the first error. Encode writes the blocks into a buffer the caller supplies, in
 * dictionary order.
 */
using Melvitia.MSXUtils.Constants;
using Melvitia.StringUtils;
using Melvitia.Types;
using System;
using System.Collections.Generic;

namespace Melvitia.MSXUtils
{
	/// <summary>
	/// MSX codec
	/// </summary>
	public static class MSXCodec
	{
        /// <summary>
        /// Format strings for the ArgumentException messages that CheckArray throws; the
        /// placeholder receives a parameter name, or two names joined.
        /// </summary>
        private const string EM_ARG_NULL = "Argument '{0}' must not be null.";
        private const string EM_ARG_NEG = "Argument '{0}' must not be negative.";
        private const string EM_VAL_OVERFLOW = "Value '{0}' exceeds the data type range.";
        private const string EM_IDX_OUT_OF = "Array index {0} is out of bounds.";
        private const string EM_VAL_OUT_OF = "Value {0} is out of range.";

        /// <summary>
        /// Bytes 2 and 3 of a header. Only this value leads to a header that DecodeHeader can
        /// decode; any other value is rejected.
        /// </summary>
        private const ushort BLOCK_EXTENDED     = 0x0200;   // block ID extention flag
		private const byte HEADER_SIZE			= 16;       // number of bytes per header
		private const byte LINE_SIZE			= 16;       // number of bytes per line

		// all of block types in MSX specification (Melvitia group)
		private static readonly HashSet<ushort> MS_BLOCK_TYPES = new HashSet<ushort>(new ushort[] {
			0x0000, 0x0001, 0x0002, 0x0003,		// common block
			0x0100								// multilogger
        });

        /// <summary>
        /// This is the largest multiple of 16 that does not exceed int.MaxValue (2147483647 - 15).
        /// Padding any size up to this limit with GetBlockSize therefore cannot overflow.
        /// </summary>
        private const int MAX_DATA_SIZE = 2147483632; //Int32.MaxValue - Int32.MaxValue % 16 to match the size in encoder

		// constants
		public const ushort BLOCK_FIRST_VERSION	= 0x0000;   // block first version

		#region Against Method

		/// <summary>
		/// Accepts index == array.Length only when length is 0, which is an empty range at the end.
		/// A null array throws ArgumentException, not ArgumentNullException.
		/// </summary>
		private static void CheckArray( byte[] array, int index, int length,
										string arrayName, string indexName, string lengthName )
		{
			if( array == null )
			{
                throw new ArgumentException(string.Format(EM_ARG_NULL, arrayName));
			}

			if( index < 0 || index > array.Length )
			{
                throw new ArgumentException(string.Format(EM_IDX_OUT_OF, indexName));
			}

			if( length < 0 )
			{
                throw new ArgumentException(string.Format(EM_ARG_NEG, lengthName));
			}

			if( length != 0 && index == array.Length )
			{
                throw new ArgumentException(string.Format(EM_IDX_OUT_OF, indexName));
			}

			// Tests for overflow before the sum is formed, so the next check can add index and
			// length without wrapping.
			if( index > (int.MaxValue - length) )
			{
                throw new ArgumentException(string.Format(EM_VAL_OVERFLOW, indexName + lengthName));
			}

			if( index + length > array.Length )
			{
                throw new ArgumentException(string.Format(EM_IDX_OUT_OF, indexName + lengthName));
			}
		}

        /// <summary>
        /// True when value + increment &lt;= maximum, tested by subtraction so that nothing
        /// overflows. Example: value 10, increment 16, maximum 20 gives 20 - 16 = 4 &lt; 10, so
        /// false.
        /// </summary>
        private static bool CanBeIncreased(int value, int increment, int maximum)
        {
            return maximum >= increment && !(maximum - increment < value);
        }

        /// <summary>
        /// Rounds up to the next multiple of LINE_SIZE. 20 gives a modulo of 4, so 20 + 12 = 32; 32
        /// and 0 come back unchanged.
        /// </summary>
        private static int GetBlockSize( int dataSize )
		{
			int modulo = dataSize % LINE_SIZE;
			if( modulo == 0 )
			{
				return( dataSize );
			}
			return( dataSize + (LINE_SIZE - modulo) );
		}

		/// <summary>
		/// msxIndex is passed by value, so the caller's position does not move and the caller must
		/// add HEADER_SIZE itself. The out values are set to defaults first, so every return path
		/// assigns them.
		/// </summary>
		private static MSXErrorCodes DecodeHeader( byte[] msx, int msxIndex, int msxTail,
			out int dataSize, out BlockTypesEnum blockType, out ushort blockVersion )
		{
			dataSize = 0;
			blockType = BlockTypesEnum.COMMON_BLOCK_UNUSED;
			blockVersion = BLOCK_FIRST_VERSION;

			// check tail
			if( !CanBeIncreased(msxIndex, HEADER_SIZE, msxTail) )
			{
				return( MSXErrorCodes.IncompleteHeader );
			}

			// check ID
			if( msx[msxIndex++] != 0x00 || msx[msxIndex++] != 0xFF )
			{
				return( MSXErrorCodes.InvalidIdentifier );
			}

			// block ID
			ushort code = (ushort)((msx[msxIndex++] << 8) | msx[msxIndex++]);
			// Only extended headers carry a type at bytes 4-5, a version at 6-7 and a size at
			// 8-11. Bytes 12-15 are not read.
			if( code == BLOCK_EXTENDED )        // Extended type
			{
				code = (ushort)((msx[msxIndex++] << 8) | msx[msxIndex++]);
				if( !Enum. IsDefined(typeof(BlockTypesEnum), code) )
				{
					return( MSXErrorCodes.UnsupportedBlock );
				}
				blockType = (BlockTypesEnum) code;

				blockVersion = (ushort)((msx[msxIndex++] << 8) | msx[msxIndex++]);

				// data size
				dataSize = (msx[msxIndex++] << 24) |
							(msx[msxIndex++] << 16) |
							(msx[msxIndex++] <<  8) |
							msx[msxIndex++];
				// The four bytes are built into an int, so a first byte of 0x80 or higher gives a
				// negative size.
				if( dataSize < 0 )
				{
					dataSize = 0;
					return( MSXErrorCodes.NegativeDataSize );
				}
				if( dataSize > MAX_DATA_SIZE )
				{
					return( MSXErrorCodes.ExceededDataSize );
				}
			} 
			else
			{
				// A non-extended code found in MS_BLOCK_TYPES is reported as DeviceMSBlock; any
				// other code is UnsupportedBlock.
				if( MS_BLOCK_TYPES.Contains(code) )
				{
					return( MSXErrorCodes.DeviceMSBlock );
				}

				return( MSXErrorCodes.UnsupportedBlock );
			}

			return( MSXErrorCodes.NoError );
		}

		/// <summary>
		/// data is allocated only when dataSize is nonzero, so a zero-size block keeps the null
		/// that the caller passed in. Only dataSize bytes are copied, but msxIndex moves past the
		/// padding as well.
		/// </summary>
		private static MSXErrorCodes DecodeData( byte[] msx, ref int msxIndex, int msxTail,
													ref byte[] data, int dataSize )
		{
			if( dataSize != 0 )
			{
				data = new byte[dataSize];
			}

			int blockSize = GetBlockSize(dataSize);
			if( !CanBeIncreased(msxIndex, blockSize, msxTail) )
			{
				// Moving the index to the tail is what ends the loop in Decode.
				msxIndex = msxTail;
				return( MSXErrorCodes.IncompleteData );
			}

			if( data != null )
			{
				Array.Copy(msx, msxIndex, data, 0, dataSize);
			}
			msxIndex += blockSize;

			return( MSXErrorCodes.NoError );
		}

		/// <summary>
		/// Maps a block type to its device family. The common PC and record info types map to
		/// Common, and any other value maps to Unknown.
		/// </summary>
		private static MSXDevType GetDevTypeByBlockType( BlockTypesEnum blockType )
		{
			MSXDevType devType;

			switch( blockType )
			{
				case BlockTypesEnum.MULTILOGGER_CONFIGURATION:
				case BlockTypesEnum.MULTILOGGER_RECORD_DATA:
				case BlockTypesEnum.MULTILOGGER_DEVICE_INFO:
					devType = MSXDevType.Multilogger;
					break;

				case BlockTypesEnum.RSLOGGER_CONFIGURATION:
				case BlockTypesEnum.RSLOGGER_RECORD_DATA:
				case BlockTypesEnum.RSLOGGER_DEVICE_INFO:
					devType = MSXDevType.RSLogger;
					break;
				case BlockTypesEnum.COMMETER_CONFIGURATION:
				case BlockTypesEnum.COMMETER_RECORD_DATA:
				case BlockTypesEnum.COMMETER_DEVICE_INFO:
					devType = MSXDevType.Commeter;
					break;

                case BlockTypesEnum.ULOGGER_CONFIGURATION:
                case BlockTypesEnum.ULOGGER_RECORD_DATA:
                case BlockTypesEnum.ULOGGER_DEVICE_INFO:
                case BlockTypesEnum.ULOGGER_RAM_PRINT:
                case BlockTypesEnum.ULOGGER_DEV_SERVICE:
                case BlockTypesEnum.ULOGGER_JSON_BUFFER:
                case BlockTypesEnum.ULOGGER_OPERATING_AREA:
                    devType = MSXDevType.ULogger;
                    break;

                case BlockTypesEnum.SGXSENSOR_CONFIGURATION:
                case BlockTypesEnum.SGXSENSOR_RECORD_DATA:
                case BlockTypesEnum.SGXSENSOR_DEVICE_INFO:
                    devType = MSXDevType.SgxSensor;
                    break;

                case BlockTypesEnum.COMMON_PC_INFO:
                case BlockTypesEnum.COMMON_RECORD_INFO:
					devType = MSXDevType.Common;
					break;

				default:
                    devType = MSXDevType.Unknown;
                    break;
            }

			return( devType );
		}

		/// <summary>
		/// aDevType carries state across the blocks of one Decode call. The first non-common block
		/// sets it, and Common blocks leave it unchanged. Example: PC_INFO, then
		/// ULOGGER_CONFIGURATION, sets ULogger; a later RSLOGGER block then returns
		/// MultipleDeviceTypes.
		/// </summary>
		private static MSXErrorCodes GetAndCheckDeviceType( BlockTypesEnum aBlockType, ref MSXDevType aDevType )
		{
			if( !Enum.IsDefined(typeof(BlockTypesEnum), aBlockType) )
			{
				return( MSXErrorCodes.UnsupportedBlock );
			}
			MSXDevType tempDevType = GetDevTypeByBlockType(aBlockType);

			if( tempDevType == MSXDevType.Unknown )
			{
				return( MSXErrorCodes.UnsupportedBlock );
			}

			if( tempDevType != MSXDevType.Common )
			{
				if( aDevType != MSXDevType.Unknown && aDevType != tempDevType )
				{
					return( MSXErrorCodes.MultipleDeviceTypes );
				}
				aDevType = tempDevType;
			}

			return( MSXErrorCodes.NoError );
        }

        #endregion

        #region Public Method

		/// <summary>
		/// Range errors throw; format errors come back as a code. The last retVal is returned, and
		/// any blocks already added stay in the dictionary.
		/// </summary>
		public static MSXErrorCodes Decode( byte[] msx, int msxIndex, int msxLength, out MSXDevType devType, out Dictionary<BlockTypesEnum, MSXBlock> blocks )
		{
			CheckArray(msx, msxIndex, msxLength, nameof(msx), nameof(msxIndex), nameof(msxLength));

			MSXErrorCodes retVal = MSXErrorCodes.NoError;
			devType = MSXDevType.Unknown;
			blocks = new Dictionary<BlockTypesEnum, MSXBlock>();

			int msxTail = msxIndex + msxLength;

			while( msxIndex < msxTail )
			{
				// decode header
				retVal = DecodeHeader( msx, msxIndex, msxTail, out int dataSize, out BlockTypesEnum blockType, out ushort blockVersion );
				// Any header error sends the index to the tail and leaves the loop, so no later
				// block is decoded.
				if( retVal == MSXErrorCodes.DeviceMSBlock )
				{
					msxIndex = msxTail;
					break;
				} 
				else if( retVal != MSXErrorCodes.NoError )
				{
					msxIndex = msxTail;
					break;
				}

				// check and get to deviceType
				retVal = GetAndCheckDeviceType(blockType, ref devType);
				// A device-family conflict breaks out of the loop before the header index is
				// advanced.
				if( retVal != MSXErrorCodes.NoError )
				{
					break;
                }

                // increment header index
                msxIndex += HEADER_SIZE;

                //decode data
                byte[] data = null;
                // DecodeData moves msxIndex past the data and its padding, which brings the loop
                // to the next header or to the tail.
                retVal = DecodeData( msx, ref msxIndex, msxTail, ref data, dataSize );

                // add to list
                if( !blocks.ContainsKey(blockType) )
                {
                    // When a type appears more than once, the first block is kept and later ones
                    // are skipped, though their bytes are still read past.
                    blocks.Add(blockType, new MSXBlock(blockVersion, data));
                }
            }

			return( retVal );
		}

		/// <summary>
		/// Writes the same header layout that DecodeHeader reads, then the data, then 0xFF padding,
		/// and moves msxIndex past the whole block. Example: 20 data bytes give blockSize 16 + 32 =
		/// 48, with 12 padding bytes.
		/// </summary>
		private static MSXErrorCodes EncodeBlock( ushort blockType, MSXBlock block, byte[] msx, ref int msxIndex )
		{
			MSXErrorCodes retVal = MSXErrorCodes.NoError;
			int blockSize = HEADER_SIZE + GetBlockSize(block.Data.Length);

			if( block.Data.Length > MAX_DATA_SIZE )
			{
				return( MSXErrorCodes.ExceededDataSize );
			}

			if( !CanBeIncreased(msxIndex, blockSize, msx.Length) )
			{
				return( MSXErrorCodes.ExceededOutputBufferLength );
			}

			int msxTail = msxIndex + blockSize;

			if( msx != null )
			{
				msx[msxIndex++] = 0x00;                             // ID byte 1
				msx[msxIndex++] = 0xFF;                             // ID byte 2
				// 0x02 and 0x00 are the high and low bytes of BLOCK_EXTENDED.
				msx[msxIndex++] = 0x02;                             // Extended flag
				msx[msxIndex++] = 0x00;
				msx[msxIndex++] = (byte) (blockType >> 8);          // block type byte 1
				msx[msxIndex++] = (byte) (blockType & 0xFF);        // block type byte 2
                msx[msxIndex++] = (byte) (block.Version >> 8);      // block format version byte 1
                msx[msxIndex++] = (byte) (block.Version & 0xFF);    // block format version byte 2
                msx[msxIndex++] = (byte) ((block.Data.Length >> 24) & 0xFF);
				msx[msxIndex++] = (byte) ((block.Data.Length >> 16) & 0xFF);
				msx[msxIndex++] = (byte) ((block.Data.Length >>  8) & 0xFF);
				msx[msxIndex++] = (byte) (block.Data.Length & 0xFF);
				// The last four header bytes are filled with 0xFF; the decoder skips them.
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0xFF;
				msx[msxIndex++] = 0xFF;

				// copy data
				Array.Copy(block.Data, 0, msx, msxIndex, block.Data.Length);
                msxIndex += block.Data.Length;

                // padding
                while (msxIndex < msxTail)
                {
                    msx[msxIndex++] = 0xFF;
                }
            }

			return( retVal );
		}

        /// <summary>
        /// Encodes dataSize bytes of data, starting at dataIndex. msxLength adds up the output size
        /// even when msx is null, so a call with a null buffer reports how many bytes are needed.
        /// </summary>
        private static MSXErrorCodes EncodeBlock(ushort blockType, ushort blockVersion, byte[] data, ref int dataIndex, int dataSize, byte[] msx, ref int msxIndex, ref int msxLength)
        {
            if (dataSize > MAX_DATA_SIZE)
            {
                return (MSXErrorCodes.ExceededDataSize);
            }

            int blockSize = GetBlockSize(dataSize);
            // Confirms that adding the 16-byte header to the padded size stays within int range.
            if (!CanBeIncreased(blockSize, HEADER_SIZE, Int32.MaxValue))
            {
                return (MSXErrorCodes.ExceededOutputBufferLength);
            }

            int outputSize = blockSize + HEADER_SIZE;
            // Confirms that the running total in msxLength cannot overflow.
            if (!CanBeIncreased(msxLength, outputSize, Int32.MaxValue))
            {
                return (MSXErrorCodes.ExceededOutputBufferLength);
            }

            if (msx != null)
            {
                // The whole block must fit from msxIndex onward, or nothing is written.
                if (!CanBeIncreased(msxIndex, outputSize, msx.Length))
                {
                    return (MSXErrorCodes.TooSmallOutputBuffer);
                }

                msx[msxIndex++] = 0x00;                     // ID byte 1
                msx[msxIndex++] = 0xFF;                     // ID byte 2
                msx[msxIndex++] = 0x02;                     // Extended flag
                msx[msxIndex++] = 0x00;
                msx[msxIndex++] = (byte)(blockType >> 8);   // block type byte 1
                msx[msxIndex++] = (byte)(blockType & 0xFF); // block type byte 2
                msx[msxIndex++] = (byte)(blockVersion >> 8); // block format version byte 1
                msx[msxIndex++] = (byte)(blockVersion & 0xFF); // block format version byte 2
                msx[msxIndex++] = (byte)((dataSize >> 24) & 0xFF);
                msx[msxIndex++] = (byte)((dataSize >> 16) & 0xFF);
                msx[msxIndex++] = (byte)((dataSize >> 8) & 0xFF);
                msx[msxIndex++] = (byte)(dataSize & 0xFF);
                msx[msxIndex++] = 0xFF;
                msx[msxIndex++] = 0xFF;
                msx[msxIndex++] = 0xFF;
                msx[msxIndex++] = 0xFF;

                // copy data
                Array.Copy(data, dataIndex, msx, msxIndex, dataSize);

                // The tail is taken before msxIndex moves past the data, so it marks the padded
                // end of the block.
                int outputTail = msxIndex + blockSize;
                msxIndex += dataSize;

                // padding
                while (msxIndex < outputTail)
                {
                    msx[msxIndex++] = 0xFF;
                }                
            }

            // The total grows by header plus padded size whether or not bytes were written.
            msxLength += outputSize;

            return (MSXErrorCodes.NoError);
        }

        /// <summary>
        /// Writing starts at offset 0 and stops at the first failing block, leaving the blocks
        /// before it written. msxData is not resized here, so the caller must size it first.
        /// </summary>
        public static MSXErrorCodes Encode( Dictionary<BlockTypesEnum, MSXBlock> blocks, ref byte[] msxData )
		{
			MSXErrorCodes retVal = MSXErrorCodes.NoError;
            int msxTail = 0;

            // block loop
            foreach ( var blockInfo in blocks)
			{
                retVal = EncodeBlock((ushort)blockInfo.Key, blockInfo.Value, msxData, ref msxTail);
                if (retVal != MSXErrorCodes.NoError) break;
            }

			return( retVal );
		}

		/// <summary>
		/// Reads the layout built by GetRawDataForRecInfoBlock: a firmware int32 at 0, a
		/// DateTime.ToBinary value at 4, a 16-byte software version at 12, a 256-byte note at 28,
		/// and the program ID at 284. A null input or one whose length is not 288 returns a new
		/// instance whose IsValid is not set here.
		/// </summary>
		public static RecordInformation ParseRecordInformation( byte[] rawRecInfo )
		{
			RecordInformation recInfo = new RecordInformation();

			if( rawRecInfo == null )
			{
				return( recInfo );
			}

			if( rawRecInfo.Length != 288 )
			{
				return( recInfo );
			}

            // BitConverter uses the machine's byte order, which matches the writer when both run
            // on the same platform.
            recInfo.FirmwareVersion = BitConverter.ToInt32(rawRecInfo, 0);
            recInfo.DownloadTime = DateTime.FromBinary(BitConverter.ToInt64(rawRecInfo, 4));

			byte[] data = new byte[16];
			Array.Copy(rawRecInfo, 12, data, 0, 16);
			recInfo.SetSoftwareVersion(data);

			// The 256-byte note field is passed with 0xFF as its terminator. The result then has
			// NUL characters and then whitespace trimmed from both ends.
			recInfo.Description = StringHelper.GetTerminatedString(rawRecInfo, 28, 256, 0xFF).Trim('\0').Trim();
			recInfo.ProgramID = (ProgramID) rawRecInfo[284];
			recInfo.IsValid = true;
			
			return( recInfo );
        }

        #endregion
    }
}
