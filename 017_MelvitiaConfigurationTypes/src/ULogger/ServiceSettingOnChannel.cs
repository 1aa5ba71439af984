/*
 * Holds six float settings for one channel, each stored under its own string key in the inherited
 * floatMembers collection rather than in a field. Each getter reads that collection by the
 * property's name, and each setter passes the name and value to the inherited Setter. The
 * constructor hands the parent Configuration to the base and then registers all six keys with 0,
 * so every property can be read right after construction.
 */
namespace Melvitia.Configuration.Types.ULogger
{
    public class ServiceSettingOnChannel : OnConfigurationModelBase
    {
        public float PointAValue
        {
            // The key string must match the one added in InitializeMembers exactly, including
            // case.
            get { return floatMembers["PointAValue"]; }
            set { Setter("PointAValue", value); }
        }
        public float PointBValue
        {
            get { return floatMembers["PointBValue"]; }
            set { Setter("PointBValue", value); }
        }
        public float PointAADC
        {
            get { return floatMembers["PointAADC"]; }
            set { Setter("PointAADC", value); }
        }
        public float PointBADC
        {
            get { return floatMembers["PointBADC"]; }
            set { Setter("PointBADC", value); }
        }
        public float CalibConstK
        {
            get { return floatMembers["CalibConstK"]; }
            set { Setter("CalibConstK", value); }
        }
        public float CalibConstQ
        {
            get { return floatMembers["CalibConstQ"]; }
            set { Setter("CalibConstQ", value); }
        }

        /// <summary>
        /// Adds each key the properties use, starting at 0. A new property needs its own line here,
        /// or its getter has no entry to read.
        /// </summary>
        private void InitializeMembers()
        {
            floatMembers.Add("PointAValue", 0);
            floatMembers.Add("PointBValue", 0);
            floatMembers.Add("PointAADC", 0);
            floatMembers.Add("PointBADC", 0);
            floatMembers.Add("CalibConstK", 0);
            floatMembers.Add("CalibConstQ", 0);
        }

        public ServiceSettingOnChannel(Configuration aParentConf) :  base(aParentConf)
        {
            InitializeMembers();
        }
    }
}
