/*
 * Holds chart constants in a static class. These are string consts that calling code embeds when
 * it is compiled, so a changed value only reaches assemblies that are rebuilt against it.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart.Visuals.ChartModifiers;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public static class GraphBase
    {
        // Licence for library compiling and distribution, has to be valid license of this library.
        public const string PUBLIC_DISTRIBUTABLE_LICENCE_KEY = "<LicenseContract>\r\n        <Customer>Example Systems Ltd.</Customer>\r\n        <OrderId>YOUR_ORDER_ID</OrderId>\r\n        <LicenseCount>1</LicenseCount>\r\n        <IsTrialLicense>false</IsTrialLicense>\r\n        <SupportExpires>03/24/2016 00:00:00</SupportExpires>\r\n        <ProductCode>SC-WPF-PRO</ProductCode>\r\n        <KeyCode>YOUR_LICENSE_KEY_CODE</KeyCode>\r\n        </LicenseContract>";

        /// <summary>
        /// These have the same text as StrConst.FixChanByChanYAxisIDAnalog and
        /// FixChanByChanYAxisIDBinar; keep the two pairs identical if code mixes them.
        /// </summary>
        public const string DISPLAY_CHANBYCHAN_YAXIS_ID_ANALOG = "analogAxis";
        public const string DISPLAY_CHANBYCHAN_YAXIS_ID_BINAR = "binarAxis";
    }
}
