/*
 * Exposes four security flags of the logger configuration (overall enable, power user, user 2,
 * user 1) to the view, and drives a password dialog for each role. Switching a flag on from its
 * setter immediately opens that role's dialog. Cancelling the dialog switches the flag back off,
 * while confirming it stores the password in the matching configuration field. Each
 * change-password command can execute only while its role's flag is set. The dialog is shown
 * through the root view model's modal view slot.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.Views.Common;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger
{
    public class UserSecurityVM : ULoggerConfCommonVM
    {
        /// <summary>
        /// Set once in the constructor from the root view model's user role; the setter raises
        /// notification so bound controls can react.
        /// </summary>
        private bool canEdit;
        public bool CanEdit
        {
            get { return canEdit; }
            set { canEdit = value; OnPropertyChanged(nameof(CanEdit)); }
        }

        public bool Enabled
        {
            get { return DataUL.Security.Enabled; }
            set
            {
                // The first callback performs the change. The second only re-raises Enabled, so a
                // bound checkbox re-reads the stored value instead of keeping the user's click.
                DataUL.FuncIsEditMode(() =>
                {
                    DataUL.Security.Enabled = value;
                    OnPropertyChanged(nameof(Enabled));
                    // Only switching on asks for a password; switching off leaves any stored
                    // password as it is. The cancel callback undoes the flag set just above, so
                    // cancelling the dialog leaves the flag off again.
                    if (value)
                        SetPasswordForAdmin(UserRoleEnum.admin,
                            () =>
                            {
                                DataUL.Security.Enabled = false;
                                OnPropertyChanged(nameof(Enabled));
                            });
                },
                () => { OnPropertyChanged(nameof(Enabled)); });
            }
        }
        /// <summary>
        /// Same pattern as Enabled, applied to the power-user flag and its password; IsUser2 and
        /// IsUser1 below repeat it for their roles.
        /// </summary>
        public bool IsPowerUser
        {
            get { return DataUL.Security.IsPowerUser; }
            set
            {
                DataUL.FuncIsEditMode(() =>
                {
                    DataUL.Security.IsPowerUser = value;
                    OnPropertyChanged(nameof(IsPowerUser));
                    if (value)
                        SetPasswordForAdmin(UserRoleEnum.powerUser,
                            () =>
                            {
                                DataUL.Security.IsPowerUser = false;
                                OnPropertyChanged(nameof(IsPowerUser));
                            });
                },
                () => { OnPropertyChanged(nameof(IsPowerUser)); });
            }
        }
        public bool IsUser2
        {
            get { return DataUL.Security.IsUser2; }
            set
            {
                DataUL.FuncIsEditMode(() =>
                {
                    DataUL.Security.IsUser2 = value;
                    OnPropertyChanged(nameof(IsUser2));
                    if (value)
                        SetPasswordForAdmin(UserRoleEnum.user2,
                            () =>
                            {
                                DataUL.Security.IsUser2 = false;
                                OnPropertyChanged(nameof(IsUser2));
                            });
                },
                () => { OnPropertyChanged(nameof(IsUser2)); });
            }
        }
        public bool IsUser1
        {
            get { return DataUL.Security.IsUser1; }
            set
            {
                DataUL.FuncIsEditMode(() =>
                {
                    DataUL.Security.IsUser1 = value;
                    OnPropertyChanged(nameof(IsUser1));
                    if (value)
                        SetPasswordForAdmin(UserRoleEnum.user1,
                            () =>
                            {
                                DataUL.Security.IsUser1 = false;
                                OnPropertyChanged(nameof(IsUser1));
                            });
                },
                () => { OnPropertyChanged(nameof(IsUser1)); });
            }
        }

        public UserSecurityVM(ULoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            // True when the role sorts at or before admin in UserRoleEnum, so the result depends
            // on the enum's declared order.
            CanEdit = rootMainViewModel.UserRole <= UserRoleEnum.admin;
            // These commands pass no cancel callback, so cancelling a password change leaves the
            // flag set. CanExecute limits each command to the time its role's flag is on.
            ChangePassAdminCommnad = new RelayCommand((o) => SetPasswordForAdmin(UserRoleEnum.admin), (o) => Enabled);
            ChangePassPwdUserCommnad = new RelayCommand((o) => SetPasswordForAdmin(UserRoleEnum.powerUser), (o) => IsPowerUser);
            ChangePassUser2Commnad = new RelayCommand((o) => SetPasswordForAdmin(UserRoleEnum.user2), (o) => IsUser2);
            ChangePassUser1Commnad = new RelayCommand((o) => SetPasswordForAdmin(UserRoleEnum.user1), (o) => IsUser1);
        }

        public RelayCommand ChangePassAdminCommnad { get; private set; }
        public RelayCommand ChangePassPwdUserCommnad { get; private set; }
        public RelayCommand ChangePassUser2Commnad { get; private set; }
        public RelayCommand ChangePassUser1Commnad { get; private set; }

        /// <summary>
        /// Opens the password dialog for one role. The optional cancelAction runs after the modal
        /// flag is cleared; the property setters use it to undo the flag they have just set.
        /// </summary>
        private void SetPasswordForAdmin(UserRoleEnum role, Action cancelAction = null)
        {
            UserSecurityDialogVM userSecurityDialogVM = new UserSecurityDialogVM(UserRoleHelper.UserRoleEnumToStr(role));
            userSecurityDialogVM.CancelAction +=
                () =>
                {
                    RootMainViewModel.IsModalView = false;
                    if (cancelAction != null) cancelAction();
                };

            switch (role)
            {
                // Each case wires the OK result to one role's password field. An unlisted role
                // throws before any dialog is created or shown.
                case UserRoleEnum.admin:
                    userSecurityDialogVM.OkAction += (password) => DataUL.Security.AdminPass = password;
                    break;
                case UserRoleEnum.powerUser:
                    userSecurityDialogVM.OkAction += (password) => DataUL.Security.PowerUserPass = password;
                    break;
                case UserRoleEnum.user2:
                    userSecurityDialogVM.OkAction += (password) => DataUL.Security.User2Pass = password;
                    break;
                case UserRoleEnum.user1:
                    userSecurityDialogVM.OkAction += (password) => DataUL.Security.User1Pass = password;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unknow user role ({0})", role));
            }

            // Subscribed after the role handler, so on OK the password is stored before the modal
            // view is released.
            userSecurityDialogVM.OkAction += (password) => RootMainViewModel.IsModalView = false;
            // The view is built asynchronously on the main dispatcher, while IsModalView is set at
            // once below. The modal flag can therefore be true briefly before ModalView holds the
            // new dialog.
            RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
            {
                RootMainViewModel.ModalView = new UserSecurityDialogView { DataContext = userSecurityDialogVM };
            }));
            RootMainViewModel.IsModalView = true;
        }
    }
}
