namespace Melvitia.Display.ViewModels.Graphs
{
	/// <summary>Colour mode of a channel's chart line; the chart views bind to Mode.</summary>
	public class ChannelGraphColor : ViewModelBase
	{
		private ChannelGraphColorMode mode = ChannelGraphColorMode.value;

		public ChannelGraphColorMode Mode
		{
			get { return mode; }
			set
			{
				if (mode == value)
					return;
				mode = value;
				OnPropertyChanged("Mode");
			}
		}
	}
}
