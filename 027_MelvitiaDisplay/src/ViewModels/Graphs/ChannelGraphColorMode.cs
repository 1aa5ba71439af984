namespace Melvitia.Display.ViewModels.Graphs
{
	/// <summary>Available Channel Graph color modes.</summary>
	public enum ChannelGraphColorMode
	{
		/// <summary>Show channel value in green if readings is a good, otherwise show value in a gray color.</summary>
		value,

		/// <summary>Show channel value depending on alarms state.</summary>
		alarm,

		/// <summary>Show channel message instead of reading value.</summary>
		error
	}
}
