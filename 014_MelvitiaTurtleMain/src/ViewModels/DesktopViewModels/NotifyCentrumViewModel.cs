/*
 * Exposes the shared notification action collection from NotifyCentrumContainer for binding, so
 * every instance shows the same list.
 */
using System.Collections.ObjectModel;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    class NotifyCentrumViewModel : ViewModelBase
    {
        public ObservableCollection<NotifyCentrumItemModel> Actions
        {
            get { return NotifyCentrumContainer.NotifyCentrum.BindActions; }
        }

        public NotifyCentrumViewModel()
        {
        }
    }
}
