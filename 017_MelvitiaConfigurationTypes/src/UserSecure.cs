using System;
using System.Collections.Generic;
using System.Net;
using Melvitia.Configuration.Types.Resources;


namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// The base class keeps property values in per-type dictionaries keyed by property name. A
    /// subclass must add every key in its constructor, or the getter and Setter throw.
    /// </summary>
    public abstract class OnConfigurationModelBase : ModelBase
    {
        protected Configuration parentConfiguration;
        /// <summary>
        /// This holds the name of the property being set. The revert callback reads it later, so if
        /// another Setter runs in between, the revert writes the old value to the wrong key.
        /// </summary>
        protected string actualPropertyChange;

        protected Dictionary<string, String> stringMembers = new Dictionary<string, String>();
        protected Dictionary<string, bool> boolMembers = new Dictionary<string, bool>();
        protected Dictionary<string, byte> byteMembers = new Dictionary<string, byte>();
        protected Dictionary<string, int> intMembers = new Dictionary<string, int>();
        protected Dictionary<string, uint> uintMembers = new Dictionary<string, uint>();
        protected Dictionary<string, float> floatMembers = new Dictionary<string, float>();
        protected Dictionary<string, DateTime> dateTimeMembers = new Dictionary<string, DateTime>();
        protected Dictionary<string, TimeSpan> timeSpanMembers = new Dictionary<string, TimeSpan>();
        protected Dictionary<string, IPAddress> ipAddressMembers = new Dictionary<string, IPAddress>();
        protected Dictionary<string, UserPermissionsEnum> userPermissionMembers = new Dictionary<string, UserPermissionsEnum>();

        public OnConfigurationModelBase(Configuration parentConfiguration)
        {
            this.parentConfiguration = parentConfiguration;
        }

        /// <summary>
        /// Setter pattern: an unknown name throws; an equal value does nothing. Otherwise the new
        /// value is stored first, then the parent decides whether to keep it (notify and stamp
        /// TimeOfLastPropertyChanged) or revert it (restore and notify). Without a parent the
        /// change is always kept. The other overloads follow the same steps.
        /// </summary>
        protected void Setter(string nameProp, string value)
        {
            if (!stringMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (stringMembers[actualPropertyChange] != value)
            {
                string oldValue = stringMembers[actualPropertyChange];
                // The value is written before FuncIsEditMode runs, so bindings and the revert path
                // both see the new value until a callback runs.
                stringMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        // Restoring the value and then notifying makes the bound view drop the
                        // rejected input.
                        stringMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, bool value)
        {
            if (!boolMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (boolMembers[actualPropertyChange] != value)
            {
                bool oldValue = boolMembers[actualPropertyChange];
                boolMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        boolMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, byte value)
        {
            if (!byteMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (byteMembers[actualPropertyChange] != value)
            {
                byte oldValue = byteMembers[actualPropertyChange];
                byteMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        byteMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, int value)
        {
            if (!intMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (intMembers[actualPropertyChange] != value)
            {
                int oldValue = intMembers[actualPropertyChange];
                intMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        intMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, uint value)
        {
            if (!uintMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (uintMembers[actualPropertyChange] != value)
            {
                uint oldValue = uintMembers[actualPropertyChange];
                uintMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        uintMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, float value)
        {
            if (!floatMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            // Float comparison is exact, so NaN is never equal to itself and assigning NaN again
            // still goes through the change path.
            if (floatMembers[actualPropertyChange] != value)
            {
                float oldValue = floatMembers[actualPropertyChange];
                floatMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        floatMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, DateTime value)
        {
            if (!dateTimeMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (dateTimeMembers[actualPropertyChange] != value)
            {
                DateTime oldValue = dateTimeMembers[actualPropertyChange];
                dateTimeMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        dateTimeMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, TimeSpan value)
        {
            if (!timeSpanMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;
            if (timeSpanMembers[actualPropertyChange] != value)
            {
                TimeSpan oldValue = timeSpanMembers[actualPropertyChange];
                timeSpanMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        timeSpanMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, IPAddress value)
        {
            if (!ipAddressMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;

            // IPAddress uses reference inequality here, so an equal address in a new instance
            // still counts as a change.
            if (ipAddressMembers[actualPropertyChange] != value)
            {
                IPAddress oldValue = ipAddressMembers[actualPropertyChange];
                ipAddressMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        ipAddressMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
        protected void Setter(string nameProp, UserPermissionsEnum value)
        {
            if (!userPermissionMembers.ContainsKey(nameProp))
            {
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            actualPropertyChange = nameProp;

            if (userPermissionMembers[actualPropertyChange] != value)
            {
                UserPermissionsEnum oldValue = userPermissionMembers[actualPropertyChange];
                userPermissionMembers[actualPropertyChange] = value;
                if (parentConfiguration == null)
                {
                    OnPropertyChanged(nameProp);
                    return;
                }
                parentConfiguration.FuncIsEditMode
                    (() =>
                    {
                        OnPropertyChanged(nameProp);
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        userPermissionMembers[actualPropertyChange] = oldValue;
                        OnPropertyChanged(nameProp);
                    });
            }
        }
    }

    public class ServiceSettingOnChannel : OnConfigurationModelBase
    {
        public float PointAValue
        {
            get { return floatMembers[nameof(PointAValue)]; }
            set { Setter(nameof(PointAValue), value); }
        }
        public float PointBValue
        {
            get { return floatMembers[nameof(PointBValue)]; }
            set { Setter(nameof(PointBValue), value); }
        }
        public float PointAADC
        {
            get { return floatMembers[nameof(PointAADC)]; }
            set { Setter(nameof(PointAADC), value); }
        }
        public float PointBADC
        {
            get { return floatMembers[nameof(PointBADC)]; }
            set { Setter(nameof(PointBADC), value); }
        }
        public float CalibConstK
        {
            get { return floatMembers[nameof(CalibConstK)]; }
            set { Setter(nameof(CalibConstK), value); }
        }
        public float CalibConstQ
        {
            get { return floatMembers[nameof(CalibConstQ)]; }
            set { Setter(nameof(CalibConstQ), value); }
        }
        /// <summary>
        /// All six values start at 0. Getters rely on these keys being present.
        /// </summary>
        void InitializeMembers()
        {
            floatMembers.Add(nameof(PointAValue), 0);
            floatMembers.Add(nameof(PointBValue), 0);
            floatMembers.Add(nameof(PointAADC), 0);
            floatMembers.Add(nameof(PointBADC), 0);
            floatMembers.Add(nameof(CalibConstK), 0);
            floatMembers.Add(nameof(CalibConstQ), 0);
        }

        public ServiceSettingOnChannel(Configuration aParentConf) : base(aParentConf)
        {
            InitializeMembers();
        }
    }

    public class UserSecure : OnConfigurationModelBase
    {
        public bool Enabled
        {
            get { return boolMembers[nameof(Enabled)]; }
            set { Setter(nameof(Enabled), value); }
        }
        public bool IsPowerUser
        {
            get { return boolMembers[nameof(IsPowerUser)]; }
            set { Setter(nameof(IsPowerUser), value); }
        }
        public bool IsUser2
        {
            get { return boolMembers[nameof(IsUser2)]; }
            set { Setter(nameof(IsUser2), value); }
        }
        public bool IsUser1
        {
            get { return boolMembers[nameof(IsUser1)]; }
            set { Setter(nameof(IsUser1), value); }
        }
        public string AdminPass
        {
            get { return stringMembers[nameof(AdminPass)]; }
            set { Setter(nameof(AdminPass), value); }
        }
        public string PowerUserPass
        {
            get { return stringMembers[nameof(PowerUserPass)]; }
            set { Setter(nameof(PowerUserPass), value); }
        }
        public string User2Pass
        {
            get { return stringMembers[nameof(User2Pass)]; }
            set { Setter(nameof(User2Pass), value); }
        }
        public string User1Pass
        {
            get { return stringMembers[nameof(User1Pass)]; }
            set { Setter(nameof(User1Pass), value); }
        }

        /// <summary>
        /// InitializeMembers must run before any property access, because the getters read
        /// dictionary keys directly.
        /// </summary>
        public UserSecure(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            InitializeMembers();
        }

        void InitializeMembers()
        {
            boolMembers.Add(nameof(Enabled), false);
            boolMembers.Add(nameof(IsPowerUser), false);
            boolMembers.Add(nameof(IsUser2), false);
            boolMembers.Add(nameof(IsUser1), false);
            // Passwords start as null, not empty, and the getters return null until a value is
            // set.
            stringMembers.Add(nameof(AdminPass), null);
            stringMembers.Add(nameof(PowerUserPass), null);
            stringMembers.Add(nameof(User2Pass), null);
            stringMembers.Add(nameof(User1Pass), null);
        }
    }

    static public class UserRoleHelper
    {
        private const string ADMIN = "Administrator";
        private const string POWER_USER = "PowerUser";
        private const string USER_2 = "User2";
        private const string USER_1 = "User1";
        /// <summary>
        /// Returns a new list on every call, so callers can change it without touching shared
        /// state.
        /// </summary>
        public static List<string> UserListStr
        {
            get
            {
                return new List<string>()
                {
                    ADMIN,POWER_USER,
                    USER_2,USER_1,
                };
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "no secure" has no reverse mapping and throws
        /// here, even though UserRoleEnumToStr produces it.
        /// </summary>
        public static UserRoleEnum UserRoleStrToEnum(string userRole)
        {
            if (userRole == ADMIN)
            {
                return UserRoleEnum.admin;
            }
            if (userRole == POWER_USER)
            {
                return UserRoleEnum.powerUser;
            }
            if (userRole == USER_2)
            {
                return UserRoleEnum.user2;
            }
            if (userRole == USER_1)
            {
                return UserRoleEnum.user1;
            }
            throw new ArgumentOutOfRangeException("Unknow user role (" + userRole + ")");
        }

        public static string UserRoleEnumToStr(UserRoleEnum userRole)
        {
            switch (userRole)
            {
                case UserRoleEnum.admin:
                    return ADMIN;
                case UserRoleEnum.user1:
                    return USER_1;
                case UserRoleEnum.user2:
                    return USER_2;
                case UserRoleEnum.powerUser:
                    return POWER_USER;
                case UserRoleEnum.noSecure:
                    return "no secure";
                default:
                    throw new ArgumentOutOfRangeException($"Unknow user role ({userRole})");
            }
        }
    }
}
