using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Controls;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// The program settings screen (MainView): the menu of its pages, each editing a copy of the program settings,
    /// which Apply saves through ProgramSettingsContainer.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private readonly ProgramSettingsModel data = new ProgramSettingsModel();

        public MainViewModel()
        {
            this.data.CopyFrom(ProgramSettingsContainer.ProgramSettings);
            this.Menu = new ObservableCollection<ItemViewModel>
            {
                new GeneralViewModel(new GeneralView(), this.data) { Title = "General", IsSelected = true },
                new DatabaseViewModel(new DatabaseView(), this.data) { Title = "Database" }
            };
            foreach (ItemViewModel item in this.Menu)
                item.View.DataContext = item;
            this.ApplyCommand = new RelayCommand(o => ProgramSettingsContainer.Save(this.data));
        }

        public ObservableCollection<ItemViewModel> Menu { get; private set; }

        public RelayCommand ApplyCommand { get; private set; }
    }

    /// <summary>The general page: the program's version and its folders, notifications, displays and edit mode</summary>
    public class GeneralViewModel : ItemViewModel
    {
        public GeneralViewModel(UserControl view, ProgramSettingsModel data)
            : base(view, data)
        {
        }

        public string Version
        {
            get { return TurtleConsts.Instance.AppNameLong + " " + Assembly.GetExecutingAssembly().GetName().Version; }
        }
    }
}
