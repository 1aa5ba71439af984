/*
 * Picks a WPF data template for each device view model on the display page by matching the item's
 * runtime type against four template properties set from XAML or code.
 */
using System;
using Melvitia.Display.ViewModels.MultiLogger;
using Melvitia.Display.ViewModels.SgxSensor;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Display.Helpers
{
	/// <summary>
	/// Template selector of device on the display page
	/// </summary>
	public class DeviceTemplateSelector : DataTemplateSelector
	{
		public DataTemplate MultiloggerTemplate { get; set; }
		public DataTemplate RSLoggerTemplate { get; set; }
		public DataTemplate ULoggerTemplate { get; set; }
		public DataTemplate SgxSensorTemplate { get; set; }

		/// <summary>
		/// Checks run in order and the first match wins, so a subclass of an earlier-checked type
		/// gets that earlier template.
		/// </summary>
		public override DataTemplate SelectTemplate( Object item, DependencyObject container )
		{
			if( item is MultiloggerViewModel )
			{
				return MultiloggerTemplate;
			}

			if( item is ViewModels.RSLogger.RSLoggerViewModel )
			{
				return RSLoggerTemplate;
			}

			if( item is ViewModels.ULogger.ULoggerViewModel )
			{
				return ULoggerTemplate;
			}

			if( item is SgxSensorViewModel )
			{
				return SgxSensorTemplate;
			}

			// Null and unknown items both reach here and get no template, leaving WPF to use its
			// default presentation.
			return null;
		}
	}
}
