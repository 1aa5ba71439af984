namespace Melvitia.Turtle.Main.ConfigurationBuilder
{
	/// <summary>
	/// Lengths of the texts the program keeps in its settings.
	/// </summary>
	public static class XmlLimit
	{
		/// <summary>Length of a device's name in the program's list</summary>
		public static readonly int NameConfigurationLength = 32;
	}
}
