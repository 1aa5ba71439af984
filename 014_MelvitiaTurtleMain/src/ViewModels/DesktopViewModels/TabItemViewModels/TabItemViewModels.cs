using System.Windows;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels
{
    /// <summary>A tab showing a view of its own</summary>
    public class SimpleTabItemViewModel : TabItemViewModel
    {
        public SimpleTabItemViewModel(DesktopItemTypeEnum desktopType, object content)
            : base(desktopType)
        {
            this.Content = content;
        }
    }

    /// <summary>
    /// A tab that shows, under another item, the tab of the item it is based on (a device's display or record file).
    /// </summary>
    public class ForeignTabItemViewModel : TabItemViewModel
    {
        private readonly TabItemViewModel baseTab;

        public ForeignTabItemViewModel(ItemViewModel baseOnDeviceViewModel, TabItemViewModel baseTab)
            : base(baseTab != null ? baseTab.DesktopType : DesktopItemTypeEnum.Home)
        {
            this.BaseOnDeviceViewModel = baseOnDeviceViewModel;
            this.baseTab = baseTab;
            if (baseTab != null)
                this.HeaderTitle = baseTab.HeaderTitle;
            this.CanClose = true;
        }

        public ItemViewModel BaseOnDeviceViewModel { get; private set; }

        public override object Content
        {
            get { return this.baseTab != null ? this.baseTab.Content : base.Content; }
            set { base.Content = value; }
        }
    }
}
