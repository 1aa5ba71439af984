using Melvitia.Configuration.Types.Multilogger;

#nullable enable

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    //----------------------------------------------------------------------------------------
    internal class CO2InputViewModel : Input1to6ViewModel
    {
        //------------------------------------------------------------------------------------
        public CO2InputViewModel(MultiLoggerMenuMainVM rootMainViewModel, DeviceInput input) : base(rootMainViewModel, input)
        {
        }
    }
}
