namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// tabulka pro vazane prekodavani
    /// </summary>
    public class BindProbeTypeWithChannelType
    {
        /// <summary>
        /// typ sondy
        /// </summary>
        public byte ProbeType { get; private set; }

        /// <summary>
        /// typ kanalu
        /// </summary>
        public byte ChannelType { get; private set; }

        /// <summary>
        /// popis vazby
        /// </summary>
        public string Description { get; private set; }


        /// <summary>
        /// The values are set once in the constructor, and the properties have private setters, so
        /// the binding cannot be changed later.
        /// </summary>
        public BindProbeTypeWithChannelType(byte probeType, byte channelType, string description)
        {
            this.ProbeType = probeType;
            this.ChannelType = channelType;
            this.Description = description;
        }
    }
}
