using System;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Time zone offset held in one byte as a whole number of quarter hours, signed in two's
    /// complement.
    /// </summary>
    [Serializable]
    public class TimeZone : ConfigEnumerator
    {
        public TimeZone(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
        }
        public TimeZone(byte aValue, Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.dataValue = aValue;
        }

        /// <summary>
        /// Positive keys count quarter hours east of UTC, so key 4 is +1 hour and 48 is +12.
        /// Negative offsets wrap from the top of the byte, 256 minus the key in quarters, so 255 is
        /// -1/4 and 209 is -47 quarters, -11 3/4. Keys 49 to 208 are absent, so the DataValue
        /// setter rejects them.
        /// </summary>
        protected override void Initialize()
        {
            // 0
            internalTable.Add(0, Melvitia.Configuration.Types.Resources.StrLocal.UTCStr);
            // From here each key adds one quarter hour, and the label is the localized UTC text
            // plus the fraction.
            internalTable.Add(1, String.Format("{0}  + 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(2, String.Format("{0}  + 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(3, String.Format("{0}  + 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(4, String.Format("{0}  + 1", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(5, String.Format("{0}  + 1 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(6, String.Format("{0}  + 1 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(7, String.Format("{0}  + 1 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(8, String.Format("{0}  + 2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(9, String.Format("{0}  + 2 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(10, String.Format("{0}  + 2 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(11, String.Format("{0}  + 2 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(12, String.Format("{0}  + 3", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(13, String.Format("{0}  + 3 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(14, String.Format("{0}  + 3 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(15, String.Format("{0}  + 3 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(16, String.Format("{0}  + 4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(17, String.Format("{0}  + 4 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(18, String.Format("{0}  + 4 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(19, String.Format("{0}  + 4 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(20, String.Format("{0}  + 5", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(21, String.Format("{0}  + 5 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(22, String.Format("{0}  + 5 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(23, String.Format("{0}  + 5 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(24, String.Format("{0}  + 6", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(25, String.Format("{0}  + 6 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(26, String.Format("{0}  + 6 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(27, String.Format("{0}  + 6 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(28, String.Format("{0}  + 7", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(29, String.Format("{0}  + 7 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(30, String.Format("{0}  + 7 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(31, String.Format("{0}  + 7 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(32, String.Format("{0}  + 8", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(33, String.Format("{0}  + 8 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(34, String.Format("{0}  + 8 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(35, String.Format("{0}  + 8 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(36, String.Format("{0}  + 9", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(37, String.Format("{0}  + 9 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(38, String.Format("{0}  + 9 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(39, String.Format("{0}  + 9 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(40, String.Format("{0}  + 10", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(41, String.Format("{0}  + 10 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(42, String.Format("{0}  + 10 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(43, String.Format("{0}  + 10 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(44, String.Format("{0}  + 11", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(45, String.Format("{0}  + 11 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(46, String.Format("{0}  + 11 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(47, String.Format("{0}  + 11 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(48, String.Format("{0}  + 12", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 11
            internalTable.Add(209, String.Format("{0}  - 11 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(210, String.Format("{0}  - 11 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(211, String.Format("{0}  - 11 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(212, String.Format("{0}  - 11", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 10
            internalTable.Add(213, String.Format("{0}  - 10 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(214, String.Format("{0}  - 10 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(215, String.Format("{0}  - 10 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(216, String.Format("{0}  - 10", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 9
            internalTable.Add(217, String.Format("{0}  - 9 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(218, String.Format("{0}  - 9 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(219, String.Format("{0}  - 9 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(220, String.Format("{0}  - 9", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 8
            internalTable.Add(221, String.Format("{0}  - 8 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(222, String.Format("{0}  - 8 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(223, String.Format("{0}  - 8 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(224, String.Format("{0}  - 8", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 7
            internalTable.Add(225, String.Format("{0}  - 7 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(226, String.Format("{0}  - 7 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(227, String.Format("{0}  - 7 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(228, String.Format("{0}  - 7", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 6
            internalTable.Add(229, String.Format("{0}  - 6 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(230, String.Format("{0}  - 6 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(231, String.Format("{0}  - 6 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(232, String.Format("{0}  - 6", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 5
            internalTable.Add(233, String.Format("{0}  - 5 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(234, String.Format("{0}  - 5 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(235, String.Format("{0}  - 5 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(236, String.Format("{0}  - 5", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 4
            internalTable.Add(237, String.Format("{0}  - 4 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(238, String.Format("{0}  - 4 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(239, String.Format("{0}  - 4 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(240, String.Format("{0}  - 4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 3
            internalTable.Add(241, String.Format("{0}  - 3 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(242, String.Format("{0}  - 3 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(243, String.Format("{0}  - 3 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(244, String.Format("{0}  - 3", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 2
            internalTable.Add(245, String.Format("{0}  - 2 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(246, String.Format("{0}  - 2 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(247, String.Format("{0}  - 2 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(248, String.Format("{0}  - 2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 1
            internalTable.Add(249, String.Format("{0}  - 1 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(250, String.Format("{0}  - 1 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(251, String.Format("{0}  - 1 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(252, String.Format("{0}  - 1", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            // 0
            internalTable.Add(253, String.Format("{0}  - 3/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(254, String.Format("{0}  - 1/2", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
            internalTable.Add(255, String.Format("{0}  - 1/4", Melvitia.Configuration.Types.Resources.StrLocal.UTCStr));
        }
    }

}
