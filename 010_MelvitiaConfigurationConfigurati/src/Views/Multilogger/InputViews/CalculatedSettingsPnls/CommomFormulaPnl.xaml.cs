using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.InputViews.CalculatedSettingsPnls
{
    public partial class CommomFormulaPnl : UserControl
    {
        /// <summary>
        /// Id of the common formula (48 to 50) the panel sets.
        /// </summary>
        public byte Formula { get; private set; }

        public CommomFormulaPnl(byte formula)
        {
            InitializeComponent();
            Formula = formula;
        }
    }
}
