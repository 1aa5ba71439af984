/*
 * Backs the type panel, where UseExisting switches between the existing-type and new-type panels;
 * construction only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TypePnl.xaml
    /// </summary>
    public partial class TypePnl 
        : UserControl
    {
        #region Constructor
        public TypePnl() => this.InitializeComponent();

        #endregion

    }
}
