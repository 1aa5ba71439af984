/*
 * Voltage channel view model that adds only visibility rules on top of the shared channel
 * behaviour inherited from ChannelViewModel.
 */
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    /// <summary>
    /// Model pro nastavení přidavných funcí pro vstupní napětí
    /// </summary>
    public class VoltageChannelViewModel : ChannelViewModel
    {
        /// <summary>
        /// Viditelnost sekce
        /// </summary>
        public Visibility RecalculationSectionVisibility
        {
            get
            {
                // The configuration kind is cast to the logger enum; only DVA_U_20 hides the
                // recalculation section, and every other kind shows it.
                switch ((Melvitia.Types.RSLoggers)Conf.Kind)
                {
                    case Melvitia.Types.RSLoggers.DVA_U_20:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Viditelnost decimalVisibility
        /// </summary>
        public override Visibility DecimalsVisibility
        {
            get
            {
                // Always visible for voltage channels, overriding the base class value.
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Konstruktor vytvoří se ViewModel pro zobrazení a nastození kanálu logger s sondou
        /// </summary>
        public VoltageChannelViewModel(Types.RSLogger.ChannelRSLogger aChanConf, Types.RSLogger.ConfigurationRSLogger aConf, ConfMenuMainVM aRootMainViewModel) : base(aChanConf, aConf, aRootMainViewModel)
        {

        }
    }
}
