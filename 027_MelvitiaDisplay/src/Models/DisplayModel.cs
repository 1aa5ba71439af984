using Melvitia.Configuration.Types;

namespace Melvitia.Display.Models
{
	/// <summary>
	/// State shared by every view model of one display: custom or device display, state panel
	/// visibility, the ULogger computed quantities and the program's data model (licence per family).
	/// </summary>
	public class DisplayModel : ModelBase
	{
		private bool isStatePnlVisible = true;

		public bool IsCustomDisplay { get; set; }

		public bool IsStatePnlVisible
		{
			get { return isStatePnlVisible; }
			set
			{
				isStatePnlVisible = value;
				OnPropertyChanged("IsStatePnlVisible");
			}
		}

		public TempUnitAndCompQuantitySettings UloggerTempUnitAndCompQuantitySettings { get; set; } = new TempUnitAndCompQuantitySettings();

		public VisionDataModel.VisionDataModel VisionData { get; set; } = new VisionDataModel.VisionDataModel();
	}
}
