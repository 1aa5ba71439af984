/*
 * Adds cable resistance correction to the base channel view model for temperature cable channels.
 * It listens to the channel a second time, next to the base handler, and keeps CableResistance in
 * step with the chosen mode. The value is copied from a probe list entry, scaled by length, or
 * computed from length and cross section. After each handled change the shown correction is
 * refreshed, and a mode change also switches which input group is visible.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using CableCorrectionModeEnum = Melvitia.Configuration.Types.ULogger.CableCorrectionModeEnum;
using System;
using System.ComponentModel;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
	public class CommonChannelViewModel: ChannelViewModel
	{
		#region Properties

		/// <summary>
		/// Set while probe data is copied into the channel, so any change notices from those writes
		/// are ignored instead of recomputing over the copied values.
		/// </summary>
		private bool changesInProgress;

		public virtual Visibility UserRecalculationVisibility => Visibility.Collapsed;

		public Visibility CableCorrectionVisibility
		{
			get
			{
				// Shown only for a recording channel of the temperature cable type.
				if (!ChanConf.Recording || ChanConf.Type != LoraSensorChannelTypeEnum.TemperatureCable)
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		public Visibility CableCorrectionResistVisibility
		{
			get
			{
				if (!ChanConf.CableCorrectionMode.Equals(CableCorrectionModeEnum.resistance))
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		public Visibility CableCorrectionLengthCrossVisibility
		{
			get
			{
				if (!ChanConf.CableCorrectionMode.Equals(CableCorrectionModeEnum.lengthWithCrossSection))
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		public Visibility CableCorrectionProbeVisibility
		{
			get
			{
				if (!ChanConf.CableCorrectionMode.Equals(CableCorrectionModeEnum.probes))
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Passes the cable resistance plus a fixed base to TemperatureOfPt and subtracts 20, with
		/// two decimals. When the conversion returns its 9999 out-of-range value, the text reads
		/// 9979.00°C.
		/// </summary>
		public string CableCorrectionInfo => (TemperatureOfPt(ChanConf.CableResistance + 1077.94) - 20.0).ToString("F2") + "°C";

		public string CableCorrectionSelectedProbeInfoSum
		{
			get
			{
				CableCorrectionProbeData value = null;
				if (!RootMainViewModel.Ranges.CableCorrectionProbesList.TryGetValue(ChanConf.CableCorrectionProbeID, out value))
				{
					return StrLocal.UnknownStr;
				}
				return value.ToString();
			}
		}
		#endregion

		#region Private Methods

		private double TemperatureOfPt(double a)
		{
			// The input is divided by 1000. A ratio below 1 goes through the fourth-degree
			// polynomial; any other ratio goes through the square-root form.
			double num = a / 1000.0;
			double num2 = 3383.805230592;
			double result = 9999.0;
			if (num < 1.0)
			{
				result = -241.96560251 + 221.63854354 * num + 28.548406119 * num * num - 9.960255151 * num * num * num + 1.7389080065 * num * num * num * num;
			}
			else
			{
				double num3 = num2 * num2 - (num - 1.0) / 5.775E-07;
				// A negative term under the root gives 9999 instead of NaN.
				result = ((!(num3 >= 0.0)) ? 9999.0 : (num2 - Math.Sqrt(num3)));
			}
			// Results outside -210 to 650 are replaced by the same 9999, so callers see a single
			// out-of-range marker.
			if (result < -210.0 || result > 650.0)
			{
				result = 9999.0;
			}
			return result;
		}

		private void SetResistanceFromProbesList()
		{
			if (changesInProgress)
				return;

			changesInProgress = true;
			CableCorrectionProbeData value;
			// An unknown probe ID leaves resistance, length and cross section unchanged.
			if (RootMainViewModel.Ranges.CableCorrectionProbesList.TryGetValue(ChanConf.CableCorrectionProbeID, out value))
			{
				ChanConf.CableResistance = value.Resistance;
				ChanConf.CableLength = value.CableLength;
				ChanConf.CableCross = value.CrossSection;
			}
			changesInProgress = false;
		}

		private float GetResistanceFromProbeList()
		{
			CableCorrectionProbeData value;
			if (RootMainViewModel.Ranges.CableCorrectionProbesList.TryGetValue(ChanConf.CableCorrectionProbeID, out value))
			{
				return value.Resistance;
			}
			// An unknown probe gives 0, so a length change in probe mode then sets the resistance
			// to 0.
			return 0f;
		}

		private void CalculateCableResistanceFromLengthAndCross()
		{
			double num = Convert.ToDouble(ChanConf.CableLength);
			double num2 = 0.0;
			// A cross section below 1E-06 counts as zero and gives resistance 0 instead of
			// dividing. Otherwise length 10 and cross 0.5 give 10 / 0.5 * 0.0356 = 0.712, rounded
			// to three decimals.
			if (!(Math.Abs(ChanConf.CableCross) < 1E-06))
			{
				num2 = Math.Round(num / Convert.ToDouble(ChanConf.CableCross) * 0.0356, 3);
			}
			ChanConf.CableResistance = Convert.ToSingle(num2);
		}

		private void ChannelEventHandler(object sender, PropertyChangedEventArgs e)
		{
			if (changesInProgress)
				return;
			string propertyName = e.PropertyName;
			if (propertyName == "CableCorrectionMode")
			{
				CableCorrectionModeEnum cableCorrectionMode2 = ChanConf.CableCorrectionMode;
				if (cableCorrectionMode2 == CableCorrectionModeEnum.probes)
				{
					SetResistanceFromProbesList();
				}
				else if (cableCorrectionMode2 == CableCorrectionModeEnum.lengthWithCrossSection)
				{
					CalculateCableResistanceFromLengthAndCross();
				}
				OnPropertyChanged("CableCorrectionResistVisibility");
				OnPropertyChanged("CableCorrectionLengthCrossVisibility");
				OnPropertyChanged("CableCorrectionProbeVisibility");
			}
			else if (propertyName == "CableCorrectionProbeID")
			{
				SetResistanceFromProbesList();
				OnPropertyChanged("CableCorrectionSelectedProbeInfoSum");
			}
			else if (propertyName == "CableLength")
			{
				CableCorrectionModeEnum cableCorrectionMode = ChanConf.CableCorrectionMode;
				if (cableCorrectionMode == CableCorrectionModeEnum.probes)
				{
					// In probe mode the entry's resistance is multiplied by the length, so 0.2 and
					// 5 give 1.0. Every other mode recomputes from length and cross section.
					ChanConf.CableResistance = GetResistanceFromProbeList() * ChanConf.CableLength;
				}
				else
				{
					CalculateCableResistanceFromLengthAndCross();
				}
			}
			else if (propertyName == "CableCross")
			{
				CalculateCableResistanceFromLengthAndCross();
			}
			// Reached for every property name the guard lets through, so the correction text is
			// refreshed after any channel change.
			OnPropertyChanged("CableCorrectionInfo");
		}

		private void InitializeMembers()
		{
		}
		#endregion

		#region Constructor and Destructor
		public CommonChannelViewModel(ChannelLoraSensor aChan, ConfigurationLoraSensor aConf, ConfMenuMainVM aRootMainViewModel, LoraSensorConfCommonVM aParentVM)
			:base(aChan, aConf, aRootMainViewModel, aParentVM)
		{
			InitializeMembers();
			// This private handler is added next to the base class's own, so both run on each
			// channel change.
			ChanConf.PropertyChanged += ChannelEventHandler;
		}
		#endregion
	}
}
