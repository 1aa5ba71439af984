/*
 * Picks a WPF data template from the view model's runtime type. A MultiloggerViewModel gets
 * MultiloggerTemplate and an RSLoggerViewModel gets RSLoggerTemplate. Both templates are supplied
 * through the two settable properties.
 */
using Melvitia.Display.ViewModels.MultiLogger;
using Melvitia.Display.ViewModels.RSLogger;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Display.ViewModels
{
    public class DevicesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RSLoggerTemplate
        {
            get;
            set;
        }
        public DataTemplate MultiloggerTemplate
        {
            get;
            set;
        }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is MultiloggerViewModel)
            {
                return MultiloggerTemplate;
            }
            else if (item is RSLoggerViewModel)
            {
                return RSLoggerTemplate;
            }
            // Reached for any other type and for a null item, since both is checks fail on null.
            return null;
        }
    }
}
