/*
 * Wraps the security user list of the shared DataML model in a UsersListViewModel for the users
 * page.
 */
using Melvitia.Configuration.ConfigurationGUI.UserControls;

#nullable enable

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.SecurityViewModels
{
    //----------------------------------------------------------------------------------------
    internal class SecurityUsersViewModel : MultiLoggerConfCommonVM
    {
        private UsersListViewModel usersListVM = null!;
        public UsersListViewModel UsersListVM
        {
            get { return usersListVM; }
            set
            {
                usersListVM = value;
                OnPropertyChanged(nameof(UsersListVM));
            }
        }

        //------------------------------------------------------------------------------------
        public SecurityUsersViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            // Built once in the constructor from DataML.Security.Users. The setter's change
            // notification lets a replaced list reach the bound view.
            UsersListVM = new UsersListViewModel(DataML.Security.Users);
        }
    }
}
