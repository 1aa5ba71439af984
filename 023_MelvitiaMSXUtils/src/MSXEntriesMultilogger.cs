using System;
using System.IO;
namespace Melvitia.MSXUtils
{
	/// Collection of Multilogger variant of the
	/// <b>Multilogger Stream eXchange</b> (MSX) BLOCK classes.
	public class MSXEntriesMultilogger
	{
		/// Gets the absolute or relative path of a MSX File.
		public string FileName { get; private set; }

		/// Gets or sets the <b>PC INFO</b> MSX-BLOCK.
		public MSXBlockMultilogger PCInfoBlock { get; set; }
		/// Gets or sets the <b>DEVICE CONFIG</b> MSX-BLOCK.
		public MSXBlockMultilogger DevConfBlock { get; set; }
		/// Gets or sets the <b>DEVICE DATA</b> MSX-BLOCK.
		public MSXBlockMultilogger DevDataBlock { get; set; }
		/// Gets or sets the <b>DEVICE INFO</b> MSX-BLOCK.
		public MSXBlockMultilogger DevInfoBlock { get; set; }

		/// Initializes a new MSX File referenced by its serial number and its
		/// date and time.
		/// <param name="path">The root path of the device files.</param>
		/// <param name="serialNumber">The 32 bit serial number to name the
		/// folder and file.</param>
		/// <param name="dateTime">The date and time to name the file .msx.</param>
		public MSXEntriesMultilogger(string path, int serialNumber,
			DateTime dateTime)
		{
			string fileName = MSXEntriesMultilogger.MakeFileName(
				serialNumber, dateTime);

			FileName = Path.Combine(path, fileName);

			PCInfoBlock = new MSXBlockMultilogger(1, 0);
			DevConfBlock = new MSXBlockMultilogger(1, 0);
			DevDataBlock = new MSXBlockMultilogger(1, 0);
			DevInfoBlock = new MSXBlockMultilogger(1, 0);
		}

		/// Initializes as a new MSX File with the specified file name.
		/// <param name="fileName">The absolute or relative path of a
		/// new MSX Multilogger file.</param>
		public MSXEntriesMultilogger(string fileName)
		{
			FileName = fileName;

			PCInfoBlock = new MSXBlockMultilogger(1, 0);
			DevConfBlock = new MSXBlockMultilogger(1, 0);
			DevDataBlock = new MSXBlockMultilogger(1, 0);
			DevInfoBlock = new MSXBlockMultilogger(1, 0);
		}

		/// Makes a folder name with the 32 bit serial number.
		/// <param name="root">The root path of the device files.</param>
		/// <param name="serialNumber">The serial number containing the
		/// device. </param>
		/// <returns>The MSX Multilogger path, relative to the MSX file name.
		/// </returns>
		public static string MakePath(string root, int serialNumber)
		{
			string sn = Convert.ToString(serialNumber).PadLeft(8, '0');

			return Path.Combine(root, sn);
		}
		/// Makes an MSX Multilogger file name with the specified serial number
		/// and date and time.
		/// <param name="serialNumber">The serial number containing the
		/// device. </param>
		/// <param name="dateTime">The date and time of the moment when the
		/// MSX file is saved in memory.</param>
		/// <returns>The MSX Multilogger file name without the root path (no
		/// absolute path).</returns>
		public static string MakeFileName(int serialNumber, DateTime dateTime)
		{
			string sn = Convert.ToString(serialNumber).PadLeft(8, '0');
			string fileName = String.Format("{0}_{1:00}{2:00}{3:00}_{4:00}{5:00}{6:00}.msx", sn,
                dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);

			return fileName;
		}
	}
}
