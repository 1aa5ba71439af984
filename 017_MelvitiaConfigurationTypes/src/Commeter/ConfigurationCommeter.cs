namespace Melvitia.Configuration.Types.Commeter
{
    /// <summary>
    /// Configuration of a Commeter (pressure/temperature meter).
    /// </summary>
    public class ConfigurationCommeter : Configuration
    {
        public override bool IsNeedEraseRecord(Configuration conf)
        {
            return false;
        }

        public override string GetChannelDescriptionExt(byte channelNumber)
        {
            return "";
        }

        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            trueDesc = "";
            falseDesc = "";
            return false;
        }
    }

    public enum RecordTypeCommeterEnum
    {
        common,
        manual,
    }
}
