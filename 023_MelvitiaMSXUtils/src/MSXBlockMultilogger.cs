using System;
namespace Melvitia.MSXUtils
{
	/// Mutable Multilogger variant of the <b>Multilogger Stream eXchange</b>
	/// (MSX) block.
	public class MSXBlockMultilogger
	{
		/// Gets or sets the version of this MSX-BLOCK.
		public ushort Version { get; private set; }

		/// Gets or sets the contents of the DATA in this MSX-BLOCK.
		public byte[] Data { get; private set; }

		/// Initializes a new MSX-BLOCK with the specified version and the
		/// the contents of the DATA in this MSX-BLOCK.
		/// <param name="version">The version of this MSX-BLOCK.</param>
		/// <param name="data">The contents of the DATA in this MSX-BLOCK.
		/// </param>
		public MSXBlockMultilogger(ushort version, byte[] data)
		{
			Version = version;
			Data = data;
		}
		/// Initializes a new empty MSX-Block with the specified version.
		/// <param name="version">The version of this MSX-BLOCK.</param>
		/// <param name="dataLength">The length of the DATA in this MSX-BLOCK.
		/// </param>
		public MSXBlockMultilogger(ushort version, int dataLength)
		{
			Version = version;
			Data = new byte[dataLength];
		}
	}
}
