/*
 * Exposes a logger's recording settings to a WPF view, reading and writing the shared ConfData.
 * The record interval setter picks a path by device kind and a firmware value: for some kinds, an
 * interval under 60 with low power consumption on opens a modal dialog instead of storing the
 * value. The requested value waits in a field until the dialog's return event either turns low
 * power off and stores it, or re-raises the property so the view shows the stored interval again.
 * The remaining-time flags read a helper that the constructor recalculates.
 */
using Melvitia.Configuration.ConfigurationGUI.Views.RSLogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Types;
using System;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
	public class RecordViewModel : RSLoggerConfCommonVM
	{
		#region CONSTRUCTORS
		public RecordViewModel(RSLoggerMenuMainVM rootMainViewModel) 
			: base (rootMainViewModel)
		{
			// Computed up front so the remaining-time flags have current values when the view
			// first binds.
			ConfData.CalculateApproximateRemainingRecordTime();
		}

		#endregion CONSTRUCTORS
		#region Properties

		public RecordTypeRSLoggerEnum RecordMode
        {
			get => ConfData.RecordMode;
			set
            {
				// Equal values return early, so no change notifications are raised.
				if (ConfData.RecordMode == value)
					return;

				ConfData.RecordMode = value;
				OnPropertyChanged(nameof(RecordMode));
				OnPropertyChanged(nameof(IsApproximateRemainingRecordTimeAvailable));

			}
        }

		public int RecordInterval
		{
			get => ConfData.RecordInterval;
			// Storing may be deferred: while the dialog is open, the getter still returns the
			// previous interval.
			set => RecordIntervalSetterWithLowPowerConsumptionVerification(value);
		}

		/// <summary>
		/// Collapsed for exactly one kind value and visible for every other.
		/// </summary>
		public Visibility RecordIntervalAndTypeVisibility => 
			(ConfData.Kind == 534) ? Visibility.Collapsed : Visibility.Visible;

		#region RecordIntervalLowPowerConsumptioCheck

		/// <summary>
		/// Holds the interval requested while the dialog is open; the return handler stores it on
		/// confirmation.
		/// </summary>
		private int setterValue;
		private void VerifyLowPowerConsumption(int aValue)
		{
			setterValue = aValue;

			// With low power on, 30 opens the dialog, while 60 or more is stored at once.
			if (ConfData.LowPowerConsumption && aValue < 60)
            {
				// The dialog view is built later on the dispatcher, and the modal flag below is
				// set without waiting for it.
				RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
				{
					var dataContext = new LowPowerAndRecordIntervalDialogViewModel(this);
					dataContext.DialogReturnEvent += recordIntervalDialogViewModel_DialogReturnEvent;
					RootMainViewModel.ModalView = new RecordIntervalDialogView
					{
						DataContext = dataContext
					};
				}), null);

				RootMainViewModel.IsModalView = true;
			}
            else
            {
				ConfData.RecordInterval = aValue;
			}
		}	

		private void recordIntervalDialogViewModel_DialogReturnEvent(object sender, DialogReturnEventArgs e)
		{
			// On confirmation low power is switched off before the pending interval is stored;
			// otherwise only a notification is raised, so the view re-reads the unchanged
			// interval.
			if (e.ReturnValue)
			{
				ConfData.LowPowerConsumption = false;
				ConfData.RecordInterval = setterValue;
				OnPropertyChanged(nameof(ConfData.LowPowerConsumption));
			}
			else
				OnPropertyChanged(nameof(RecordInterval));
		}

        private void RecordIntervalSetterWithLowPowerConsumptionVerification(int aValue)
		{
			// Takes the first two bytes of the firmware data as a 16-bit value in the machine's
			// byte order, so the data must hold at least two bytes.
			var firmwareCheck = BitConverter.ToInt16(ConfData.Firmware.Data, 0);

			switch(ConfData.Kind)
            {

				case 264:   //RSM
				case 271:   //RSM S
					// For example, a value of 533 goes through the low-power check, while 532
					// stores the interval directly.
					if (firmwareCheck >= 533)
						VerifyLowPowerConsumption(aValue);
					else
						ConfData.RecordInterval = aValue;
						break;

				case 520:   //RSE L
				case 521:   //RSE M
				case 522:   //RSE S
				case 527:   //RSE XS
					if (firmwareCheck >= 277)
						VerifyLowPowerConsumption(aValue);
					else
						ConfData.RecordInterval = aValue;
						break;

				// Any other kind stores the interval without the check.
				default:
					ConfData.RecordInterval = aValue;
					break;
			}
		}

        #endregion RecordIntervalLowPowerConsumptioCheck
        #region Approximate remaining record time Properties

        public bool IsApproximateRemainingRecordTimeAvailable =>
			ConfData.ApproximateRemainingRecordTimeHelper.IsValid
			&& ConfData.RecordWriteMethod == Types.Multilogger.RecordWriteMethodEnum.cyclic;

		/// <summary>
		/// True when the five counts sum to zero, as when every one of them is zero.
		/// </summary>
		public bool SpecialApproxRemainRecTimeInfoVisible =>
			ConfData.ApproximateRemainingRecordTimeHelper.YearsCount +
			ConfData.ApproximateRemainingRecordTimeHelper.MonthsCount +
			ConfData.ApproximateRemainingRecordTimeHelper.DaysCount +
			ConfData.ApproximateRemainingRecordTimeHelper.HoursCount +
			ConfData.ApproximateRemainingRecordTimeHelper.MinutesCount == 0;

        #endregion Approximate remaining record time Properties
        #endregion
    }

}
