/*
 * Defines a WPF user control whose markup declares no children, so any content it shows must be
 * assigned from outside; the constructor only loads that markup.
 */
namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    /// <summary>
    /// A basic container for controls that hold advanced recording content, such that the containers can be dynamically swapped, and the content can persist
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Must inherit WPF framework control class")]
    public partial class RecordAdvancedContentPnl : UserControl
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public RecordAdvancedContentPnl()
        {
            // Loads the paired XAML; it must run before any content is assigned.
            this.InitializeComponent();
        }
    }
}
