/*
 * Holds one configuration entry for a user right: an integer id, a name, an on/off value and a
 * description. The values live in the base class's typed member collections, keyed by the private
 * constants; getters read those collections directly and setters go through the base Setter.
 * Initialize must add every key before any property is read or set, so both constructors call it
 * first.
 */
using System;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types
{
    [Serializable]
    public class UserRightsItem : OnConfigurationModelBase
    {
        #region Private constants
        private const string ID = "Id";
        private const string NAME = "Name";
        private const string RIGHT_VALUE = "RightValue";
        private const string DESCRIPTION = "Description";
        #endregion

        #region Public properties
        public int Id
        {
            // Relies on Initialize having already added the ID key.
            get { return intMembers[ID]; }
            set { Setter(ID, value); }
        }

        public String Name
        {
            get { return stringMembers[NAME]; }
            set { Setter(NAME, value); }
        }

        public bool RightValue
        {
            get { return boolMembers[RIGHT_VALUE]; }
            set { Setter(RIGHT_VALUE, value); }
        }

        public String Description
        {
            get { return stringMembers[DESCRIPTION]; }
            set { Setter(DESCRIPTION, value); }
        }

        #endregion

        #region Constructors

        private void Initialize()
        {
            intMembers.Add(ID, 0);
            // Name starts as a localized resource string, while Description starts empty.
            stringMembers.Add(NAME, Resources.StrLocal.NoneStr);
            boolMembers.Add(RIGHT_VALUE, false);
            stringMembers.Add(DESCRIPTION, "");
        }

        public UserRightsItem(Configuration parentConfiguration) 
            : base(parentConfiguration)
        {
            Initialize();
        }

        public UserRightsItem(int aID, bool aRightValue, String aName, String aDescription, Configuration parentConfiguration) 
            : base(parentConfiguration)
        {
            // Defaults go in first, so the property setters below work on keys that already exist.
            Initialize();

            Id = aID;
            Name = aName;
            RightValue = aRightValue;
            Description = aDescription;
        } 
        #endregion
    }
}
