using System;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types.Multilogger
{
    #region Security

    /// <summary>
    /// This is the style of the pattern displayed on the lock screen.
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// Indicates the pattern doesn't need to be drawn.
        /// </summary>
        None,

        /// <summary>
        /// Indicates the pattern style is MultiTouch.
        /// </summary>
        MultiTouch,

        /// <summary>
        /// Indicates the pattern style is CrossPad.
        /// </summary>
        CrossPad,

        /// <summary>
        /// Indicates the pattern style is Crosspad 2x2.
        /// </summary>
        CrossPad2x2,
    } // end enum LockType

    /// <summary>
    /// This defines all the levels that we use to limit access to the device.
    /// </summary>
    public enum SecurityRestriction
    {
        /// <summary>
        /// Indicates that there is no level of security.
        /// A user with a restriction level of None will have access to every screen of the device.
        /// </summary>
        None,

        /// <summary>
        /// Indicates that there is only a level 1 security.
        /// all options are available here.
        /// </summary>
        UserLevel1,

        /// <summary>
        /// Indicates that there is only a level 2 security.
        /// no options are available for this user.
        /// </summary>
        UserLevel2,

        /// <summary>
        /// Indicates that there is only a level 3 security.
        /// no options are available for this user.
        /// </summary>
        UserLevel3,

        /// <summary>
        /// Indicates that there is only a level 4 security.
        /// no options are available for this user.
        /// </summary>
        UserLevel4,

        /// <summary>
        /// Indicates that there is only a level 5 security.
        /// no options are available for this user.
        /// </summary>
        UserLevel5,

        /// <summary>
        /// Indicates that there is only a level 6 security.
        /// no options are available for this user.
        /// </summary>
        UserLevel6,

        /// <summary>
        /// Indicates that this user doesn't require a PIN to login.
        /// This user will be the preselected user on the login screen.
        /// This user will be automatically logged in when the specified timeout passes.
        /// </summary>
        LScreen,
    } // end enum SecurityRestriction

    /// <summary>
    /// Class holds the security settings for the device.
    /// </summary>
    public sealed class MultiloggerSecurity : Security
    {
        private LockType lockType;

        #region Public Fields

        /// <summary>
        /// A variable that keeps track of the requirePIN of security. This property stands for require PIN.
        ///
        /// When this property is true, the switch user and logout functions are enabled. These two functions can only be used if you know the PIN number.
        ///
        /// Admin login is always an option. This property can only be modified if you are logged in with admin security access.
        /// </summary>
            /// <seealso cref="System.Boolean" />
            public bool RequirePIN {
            get { return this.boolMembers[REQUIREPIN]; }
            set
            {
                // if the value is false, no need to verify additional logic.
                if (value == false)
                {
                    this.Setter(REQUIREPIN, value);
                }
                else
                {
                    this.Setter(REQUIREPIN, value);
                }
            }
        }

        /// <summary>
        /// A variable that holds the value for how long to wait after the last press before locking the screen. A value of zero means this feature
        /// is off.
        /// </summary>
            /// <seealso cref="System.Int32" />
            public int LockTimeoutSeconds {
            get { return this.intMembers[LOCKTIMEOUTSECONDS]; }
            set { this.Setter(LOCKTIMEOUTSECONDS, value); }
        }

        /// <summary>
        /// The kind of pattern that will be displayed to the user so they can unlock there device.
        /// When set to none, the user does not need to draw a pattern.
        /// </summary>
        /// <seealso cref="LockType" />
        public LockType LockPattern {
            get { return this.lockType; }
            set { this.lockType = value; }
        }

        /// <summary>
        /// The TouchTone we will make if the user does not use the correct pattern more than 5 times.
        /// When set to none, no touchtone will be played to the user.
        /// Range of the number is from 1 to 8.
        /// </summary>
        /// <seealso cref="System.Int32" />
        public int TouchtoneNumber {
            get { return this.intMembers[TOUCHTONENUMBER]; }
            set
            {
                if (value >= 1 && value <= 8)
                {
                    this.Setter(TOUCHTONENUMBER, value);
                }
                else
                {
                    // invalid touch tone index!
                    System.Diagnostics.Debug.Assert(false, "Invalid TouchTone Number (must be between 1 and 8)");
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentConfigurtaion"></param>
        public MultiloggerSecurity(Configuration parentConfigurtaion)
        : base(parentConfigurtaion)
        {
            this.boolMembers.Add(REQUIREPIN, false);
            this.intMembers.Add(LOCKTIMEOUTSECONDS, 0);
            this.lockType = LockType.None;
            this.intMembers.Add(TOUCHTONENUMBER, 1);
        }

        #endregion

        #region Private Constants

        // variable names
        private const string REQUIREPIN = "RequirePIN";
        private const string LOCKTIMEOUTSECONDS = "LockTimeoutSeconds";
        private const string TOUCHTONENUMBER = "TouchToneNumber";

        #endregion
    } // end class MultiloggerSecurity

    #endregion
} // end namespace Melvitia.Configuration.Types.Multilogger
