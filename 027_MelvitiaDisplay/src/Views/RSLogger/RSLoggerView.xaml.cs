using System.Windows.Controls;
using Melvitia.GUICompoment.GUIComponents.DiagramWithInteractiveButtons;
using GUICompomentBasic.DiagramWithInteractiveButtons;
using GUICompomentBasic.DiagramWithInteractiveButtons.ChildDiagramWithInteractiveButtons;
using VisionDataModel;

namespace Melvitia.Display.Views.RSLogger
{
    public partial class RSLoggerView : UserControl
    {
        public RSLoggerView()
        {		
            InitializeComponent();
        }
    }
}
