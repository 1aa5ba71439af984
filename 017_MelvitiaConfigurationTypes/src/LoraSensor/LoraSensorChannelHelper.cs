namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Information about a LoraSensor channel derived from its settings.
    /// </summary>
    public static class LoraSensorChannelHelper
    {
        /// <summary>
        /// Number of decimal places of a channel value for its data format (the divisor between
        /// the stored integer and the shown value): 1 gives 0, 10 gives 1, 100 gives 2 and 1000
        /// gives 3; any other value gives 1.
        /// </summary>
        public static byte GetChannelDecimals(int aValuesFormat)
        {
            switch (aValuesFormat)
            {
                case 1:
                    return 0;
                case 10:
                    return 1;
                case 100:
                    return 2;
                case 1000:
                    return 3;

                default:
                    return 1;
            }
        }
    }
}
