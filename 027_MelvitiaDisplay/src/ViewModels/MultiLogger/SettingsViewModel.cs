/*
 * Settings panel of a device display: refresh interval and chart range of the device. Apply writes
 * the edited values into the device's display settings and raises ApplySettingsEvent (the general
 * view model then resizes the chart buffers); Close raises CloseSettingsEvent.
 */
using Melvitia.Display.Models;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Windows.Input;

namespace Melvitia.Display.ViewModels.MultiLogger
{
    public class SettingsViewModel : ViewModelBase
    {
        public event EventHandler ApplySettingsEvent;
        public event EventHandler CloseSettingsEvent;

        public DeviceDisplaySettingsModel DeviceSettings { get; private set; }

        ushort refresh;
        public ushort Refresh { get { return refresh; } set { refresh = value; OnPropertyChanged("Refresh"); } }

        uint graphRange;
        public uint GraphRange { get { return graphRange; } set { graphRange = value; OnPropertyChanged("GraphRange"); } }

        public ICommand ApplyCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        public SettingsViewModel(DeviceDisplaySettingsModel deviceSettings)
        {
            DeviceSettings = deviceSettings;
            refresh = deviceSettings.Refresh;
            graphRange = deviceSettings.GraphRange;
            ApplyCommand = new RelayCommand(o =>
            {
                DeviceSettings.Refresh = Refresh;
                DeviceSettings.GraphRange = GraphRange;
                ApplySettingsEvent?.Invoke(this, EventArgs.Empty);
            });
            CloseCommand = new RelayCommand(o =>
            {
                Refresh = DeviceSettings.Refresh;
                GraphRange = DeviceSettings.GraphRange;
                CloseSettingsEvent?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
