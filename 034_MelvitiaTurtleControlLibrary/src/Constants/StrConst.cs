/*
 * Holds the library's shared string constants in one static class: dependency-property
 * registration names, standard format specifiers, exception and error-label texts, dotted IP mask
 * literals and chart axis IDs. Because each member is const, its value is copied into calling code
 * at compile time. A change therefore only reaches assemblies that are rebuilt against the new
 * value.
 */
namespace Melvitia.Turtle.ControlLibrary.Constants
{
    // Class for strings only.
    public static class StrConst
    {
        // ### CONSTANTS ###
        public const string FixDepPropRegIsChecked = "IsChecked"; // From the ToggleSwitch
        public const string FixDepPropRegPointColor = "PointColor"; // From the ToggleSwitch

        public const string FixZero = "0";
        /// <summary>
        /// Exception messages are kept here as text only, so callers that throw them all share the
        /// same wording.
        /// </summary>
        public const string FixExceptionInvalidDateTime = "Invalid date time value.";
        /// <summary>
        /// These are standard .NET format specifiers: "d" selects the short date pattern and "T"
        /// the long time pattern of whatever culture the caller passes to ToString.
        /// </summary>
        public const string FixFormatDate = "d";
        public const string FixFormatTime = "T";

        /// <summary>
        /// These axis IDs have the same text as GraphBase.DISPLAY_CHANBYCHAN_YAXIS_ID_ANALOG and
        /// _BINAR, so keep both pairs identical if code mixes the two sources.
        /// </summary>
        public const string FixChanByChanYAxisIDAnalog = "analogAxis";
        public const string FixChanByChanYAxisIDBinar = "binarAxis";

        public const string FixColonSpace = ": ";
        public const string FixPropRegLineBrush = "LineBrush"; // From the RadioButtonGraphPsegment
        public const string FixPropRegTextForeground = "TextForeground"; // From the RadioButtonGraphPsegment

        // Licence for library compiling and distribution.           
        public const string FixPublicDistributableLicenceKey = "<LicenseContract>\r\n        <Customer>Example Systems Ltd.</Customer>\r\n        <OrderId>YOUR_ORDER_ID</OrderId>\r\n        <LicenseCount>1</LicenseCount>\r\n        <IsTrialLicense>false</IsTrialLicense>\r\n        <SupportExpires>03/24/2016 00:00:00</SupportExpires>\r\n        <ProductCode>SC-WPF-PRO</ProductCode>\r\n        <KeyCode>YOUR_LICENSE_KEY_CODE</KeyCode>\r\n        </LicenseContract>";

        /// <summary>
        /// The first placeholder takes the value and the second the bracketed extra, e.g.
        /// string.Format with "3.2" and "mV" gives "3.2 (mV)".
        /// </summary>
        public const string FmtYAxisValueText = "{0} ({1})"; // Format of all graph value labels.
        public const string FixExceptionNotNumberValue = "Cannot parse parameter value, because it is not a number.";
        public const string FixExceptionNotNumericObject = "Cannot parse input value, because it is not in the INT, UINT or BYTE format.";
        public const string FixExceptionNotValidObject = "Cannot parse parameter value, because it is not in the INT, UINT, BYTE or string format.";
        /// <summary>
        /// The {0} slot receives the detail of the failure, which is appended after the converter
        /// name.
        /// </summary>
        public const string FmtExceptionErrorInt = "GenericIntConverter error. {0}";
        public const string FmtExceptionErrorIntGreater = "GenericIntGreaterConverter error. {0}";
        /// <summary>
        /// IPAddressToStandardNetMaskBoolConvertor treats this all-ones address as the "standard
        /// mask" state: Convert tests for it, and ConvertBack returns it when given true.
        /// </summary>
        public const string FixIPBroadcast = "255.255.255.255";
        /// <summary>
        /// These are the default masks for the first three address classes; the convertor picks one
        /// from the first octet of its parameter.
        /// </summary>
        public const string FixIPMask1 = "255.0.0.0";
        public const string FixIPMask2 = "255.255.0.0";
        public const string FixIPMask3 = "255.255.255.0";
        public const string FixIPUnknown = "0.0.0.0";
        public const string FixExceptionMustHave3Params = "Must have 3 params.";
        public const string FixDepPropRegAttAttach = "Attach";
        public const string FixDepPropRegAttIsUpdating = "IsUpdating";
        public const string FixDepPropRegAttPassword = "Password";
        public const string FixParameterExclude = "exclude";
        public const string FixSignPlus = "+";
        /// <summary>
        /// GraphRolloverLabelValueConverter returns these texts in place of a value, so a bad
        /// binding shows up in the label instead of throwing. They cover fewer than two inputs, a
        /// first input that is not IComparable, and a second that is not an IAxis.
        /// </summary>
        public const string FixGraphRollErrInvalidParams = "ERR: invalid params";
        public const string FixGraphRollErrInvalidParamsAxis = "ERR: invalid params (axis)";
        public const string FixGraphRollErrInvalidParamsCount = "ERR: invalid params count";
        public const string FixGraphRollErrInvalidParamsValue = "ERR: invalid params (value)";
        public const string FixGraphRollErrInvalidTypeIAxis = "ERR: invalid type (IAxis)";
        public const string FixGraphRollErrInvalidTypeIComparable = "ERR: invalid type (IComparable)";
        public const string FixGraphRollErrNoParams = "ERR: no params";

        // Dependency props
        public const string FixDepPropRegTime = "Time";
        /// <summary>
        /// Renaming any of these dependency-property names changes the name under which the
        /// property is registered, which XAML and bindings refer to.
        /// </summary>
        public const string FixDepPropRegSize = "Size";
        public const string FixDepPropRegPointBackground = "PointBackground"; // From the RadioButtonGraphPsegment
        public const string FixDepPropRegCommand = "Command";
        public const string FixDepPropRegDesc = "Desc";
        public const string FixDepPropRegExtraContent = "ExtraContent"; // From the ToggleSwitch
        public const string FixDepPropRegImageSource = "ImageSource"; // External, from the ToggleSwitch
        public const string FixDepPropRegImageSourceDisabled = "ImageSourceDisabled"; // External, from the ToggleSwitch
        public const string FixDepPropRegTitle = "Title";
        public const string FixDepPropRegIsCheckedNamed = "IsCheckedNamed"; // From the ToggleSwitch
        public const string FixDepPropRegIsNotCheckedNamed = "IsNotCheckedNamed"; // From the ToggleSwitch
        public const string FixDepPropRegToggleHeight = "ToggleHeight"; // From the ToggleSwitch
        public const string FixDepPropRegToggleWidth = "ToggleWidth"; // From the ToggleSwitch
        /// <summary>
        /// These are names for the hour, minute and second combo boxes; a lookup by name only finds
        /// an element whose markup uses the same text.
        /// </summary>
        public const string FixComboBoxNameHours = "hourCB";
        public const string FixComboBoxNameMinutes = "minCB";
        public const string FixComboBoxNameSeconds = "secCB";
        public const string FixDepPropRegHours = "Hours"; // From the ulTimeSelector
        public const string FixDepPropRegMinutes = "Minutes"; // From the ulTimeSelector
        public const string FixDepPropRegSeconds = "Seconds"; // From the ulTimeSelector
        public const string FixDepPropRegValue = "Value"; // From the ulTimeSelector
        public const string FixDepPropRegText = "Text";
    }
}
