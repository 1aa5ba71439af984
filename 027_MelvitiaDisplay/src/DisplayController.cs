/*
 * Entry of the online display for its owner (014): builds the display's shared model, its charts
 * and its general view model from the display settings, and gives the view to show. Measured data
 * of a Multilogger comes in through NewDisplayData; the device commands leave through the
 * GeneralViewModel's delegates, which the owner sets. A timer refreshes the shown values every
 * second, so a value that stops coming in is shown as not available.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels;
using Melvitia.Display.ViewModels.MultiLogger;
using Melvitia.Display.Views;
using Melvitia.Display.Views.MultiLogger.Graph;
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Melvitia.Display
{
	public class DisplayController : IDisposable
	{
		public DisplaySettingsModel DisplaySettings { get; private set; }

		public GeneralViewModel GeneralViewModel { get; private set; }

		public UserControl View { get; private set; }

		private System.Timers.Timer refreshTimer;

		/// <param name="isFullLicence">Licence of the device family shown (custom displays pass true).</param>
		public DisplayController(Dispatcher dispatcher, DisplaySettingsModel displaySettings, bool isFullLicence)
		{
			DisplaySettings = displaySettings;

			DisplayModel displayModel = new DisplayModel { IsCustomDisplay = displaySettings is CustomDisplaySettingsModel };
			displayModel.VisionData.MultiLoggerData.IsFullLicence = isFullLicence;

			GraphViewModel graphViewModel = new GraphViewModel(dispatcher, displayModel);
			SettingsViewModel settingsViewModel = displaySettings is CommonDisplaySettingsModel
				? new SettingsViewModel((displaySettings as CommonDisplaySettingsModel).DeviceDisplaySettingsModel)
				: null;
			GeneralViewModel = new GeneralViewModel(dispatcher, displaySettings, displayModel, graphViewModel, settingsViewModel);

			dispatcher.Invoke(new Action(() =>
			{
				View = new WrapperView
				{
					DataContext = new WrapperViewModel { Content = new GraphView { DataContext = graphViewModel.AllInOneVM } }
				};
			}));

			refreshTimer = new System.Timers.Timer(1000);
			refreshTimer.Elapsed += (s, e) => GeneralViewModel.Refresh();
			refreshTimer.Start();
		}

		/// <summary>A reading of a Multilogger's current measured data (213 bytes).</summary>
		public void NewDisplayData(ConfigurationMultiLogger configuration, byte[] data)
		{
			GeneralViewModel.NewDisplayData(configuration, data);
		}

		public void Dispose()
		{
			refreshTimer.Dispose();
			GeneralViewModel.Dispose();
			GeneralViewModel.GraphViewModel.Dispose();
		}
	}
}
