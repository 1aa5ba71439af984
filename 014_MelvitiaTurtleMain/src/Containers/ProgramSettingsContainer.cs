/*
 * Keeps one settings model, loaded lazily from the user settings, with a new default model when
 * nothing is stored.
 */
using Melvitia.Turtle.Main.Models;

namespace Melvitia.Turtle.Main.Containers
{
	/// <summary>
	/// The program settings, loaded from and saved to the user settings (ProgramOptions).
	/// </summary>
	public static class ProgramSettingsContainer
	{
		private static ProgramSettingsModel programSettings;

		public static ProgramSettingsModel ProgramSettings
		{
			get
			{
				if (programSettings == null)
					Load();
				return programSettings;
			}
		}

		public static void Load()
		{
			programSettings = Properties.Settings.Default.ProgramOptions ?? new ProgramSettingsModel();
		}

		public static void Save(ProgramSettingsModel settings)
		{
			// Copies into the existing instance rather than replacing it, so holders of
			// ProgramSettings see the new values.
			ProgramSettings.CopyFrom(settings);
			Properties.Settings.Default.ProgramOptions = programSettings;
			Properties.Settings.Default.Save();
		}
	}
}
