using System;
using System.IO;
namespace Melvitia.MSXUtils
{
	/// Storage of the Multilogger variant of the <b>Multilogger Stream
	/// eXchange</b> (MSX) format.
	public static class MSXStorageMultilogger
	{
		/// Loads the Multilogger MSX File <tt>fileName</tt> and stores
		/// its contents into the specified <tt>entries</tt>.
		/// <param name="fileName">The file to load.  Cannot be null.</param>
		/// <param name="entries">The entries to store into.</param>
		/// <returns>Error codes describing the first error during the
		/// operation or <tt>MSXErrorCodes.NoError</tt>.</returns>
		/// <remarks><para>The load operation allocates any <tt>byte[]</tt>
		/// it needs, even in streaming mode.</para></remarks>
		public static MSXErrorCodes LoadFromFile(string fileName,
			out MSXEntriesMultilogger entries)
		{
			MSXErrorCodes error = MSXErrorCodes.NoError;

			// Read the complete file first.

			byte[] msx; // The buffer where the MSX will be read.
			FileStream msxStream = null; // The FileStream.

			try
			{
				msxStream = new FileStream(fileName, FileMode.Open);
				msx = new byte[msxStream.Length];
				msxStream.Read(msx, 0, (int)msxStream.Length);
			}
			finally
			{
				if (msxStream != null)
				{
					msxStream.Close();
				}
			}

			// Calculate the size of each of the input buffers.

			int pcInfoLength, devConfLength, devDataLength, devInfoLength;
			ushort pcInfoVersion, devConfVersion, devDataVersion,
				devInfoVersion;

			error = MSXCodecMultilogger.Decode(msx, 0, msx.Length,
				null, 0, out pcInfoLength,
				null, 0, out devConfLength,
				null, 0, out devDataLength,
				null, 0, out devInfoLength,
				out pcInfoVersion, out devConfVersion, out devDataVersion,
				out devInfoVersion);

			if (error != MSXErrorCodes.NoError)
			{
				entries = null;
				return error;
			}

			// Decode the input buffers.

			byte[] pcInfo = new byte[pcInfoLength];
			byte[] devConf = new byte[devConfLength];
			byte[] devData = new byte[devDataLength];
			byte[] devInfo = new byte[devInfoLength];

			error = MSXCodecMultilogger.Decode(msx, 0, msx.Length,
				pcInfo, 0, out pcInfoLength,
				devConf, 0, out devConfLength,
				devData, 0, out devDataLength,
				devInfo, 0, out devInfoLength,
				out pcInfoVersion, out devConfVersion, out devDataVersion,
				out devInfoVersion);

			// Store the output buffers into entries.

			MSXBlockMultilogger pcInfoBlock = new MSXBlockMultilogger(
				pcInfoVersion, pcInfo);
			MSXBlockMultilogger devConfBlock = new MSXBlockMultilogger(
				devConfVersion, devConf);
			MSXBlockMultilogger devDataBlock = new MSXBlockMultilogger(
				devDataVersion, devData);
			MSXBlockMultilogger devInfoBlock = new MSXBlockMultilogger(
				devInfoVersion, devInfo);

			entries = new MSXEntriesMultilogger(fileName);
			entries.PCInfoBlock = pcInfoBlock;
			entries.DevConfBlock = devConfBlock;
			entries.DevDataBlock = devDataBlock;
			entries.DevInfoBlock = devInfoBlock;

			return error;
		}
		/// Saves the contents of the specified <tt>entries</tt> into
		/// the Multilogger MSX File <tt>fileName</tt>.
		/// <param name="entries">The entries to save.</param>
		/// <returns>Error codes describing the first error during the
		/// operation or <tt>MSXErrorCodes.NoError</tt>.</returns>
		/// <remarks><para>The save operation allocates any <tt>byte[]</tt>
		/// it needs, even in streaming mode.</para></remarks>
		public static MSXErrorCodes SaveToFile(MSXEntriesMultilogger entries)
		{
			MSXErrorCodes error = MSXErrorCodes.NoError;

			byte[] pcInfo, devConf, devData, devInfo;
			int pcInfoLength, devConfLength, devDataLength, devInfoLength;
			ushort pcInfoVersion, devConfVersion, devDataVersion,
				devInfoVersion;

			MSXBlockMultilogger pcInfoBlock = entries.PCInfoBlock;
			MSXBlockMultilogger devConfBlock = entries.DevConfBlock;
			MSXBlockMultilogger devDataBlock = entries.DevDataBlock;
			MSXBlockMultilogger devInfoBlock = entries.DevInfoBlock;

			pcInfo = pcInfoBlock.Data;
			devConf = devConfBlock.Data;
			devData = devDataBlock.Data;
			devInfo = devInfoBlock.Data;
			pcInfoLength = pcInfo.Length;
			devConfLength = devConf.Length;
			devDataLength = devData.Length;
			devInfoLength = devInfo.Length;
			pcInfoVersion = pcInfoBlock.Version;
			devConfVersion = devConfBlock.Version;
			devDataVersion = devDataBlock.Version;
			devInfoVersion = devInfoBlock.Version;

			int msxLength;

			error = MSXCodecMultilogger.Encode(pcInfo, 0, pcInfoLength,
				devConf, 0, devConfLength,
				devData, 0, devDataLength,
				devInfo, 0, devInfoLength,
				pcInfoVersion, devConfVersion, devDataVersion,
				devInfoVersion,
				null, 0, out msxLength);

			if (error != MSXErrorCodes.NoError)
			{
				return error;
			}

			byte[] msx = new byte[msxLength];

			error = MSXCodecMultilogger.Encode(pcInfo, 0, pcInfoLength,
				devConf, 0, devConfLength,
				devData, 0, devDataLength,
				devInfo, 0, devInfoLength,
				pcInfoVersion, devConfVersion, devDataVersion,
				devInfoVersion,
				msx, 0, out msxLength);

			FileStream msxStream = null;

			try
			{
				msxStream = new FileStream(entries.FileName, FileMode.Create);
				msxStream.Write(msx, 0, msxLength);
			}
			finally
			{
				if (msxStream != null)
				{
					msxStream.Close();
				}
			}

			return error;
		}
	}
}
