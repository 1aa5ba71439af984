namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.ULoggerProtocol
{
    /// <summary>
    /// Describes one configuration section: where it starts in the device's communication address
    /// space and in the software's buffer. Both ranges are Length bytes long.
    /// </summary>
    public class Section
    {
        #region Konstruktory

        public Section(uint commAddr, uint swAddr, uint length)
        {
            CommAddr = commAddr;
            SwAddr = swAddr;
            Length = length;
        }

        #endregion

        #region Verejne properties
        /// <summary>
        /// Adresa v pamati v komunikacii specifikujuca zaciatok sekcie 
        /// v konfiguracii pristroja.
        /// </summary>
        public uint CommAddr { get; set; }

        /// <summary>
        /// Adresa v pamati v komunikacii specifikujuca zaciatok sekcie v softveri.
        /// </summary>
        public uint SwAddr { get; set; }

        /// <summary>
        /// Dlzka sekcie v komunikacii alebo v sofvteri (rovnake).
        /// </summary>
        public uint Length { get; set; }
        #endregion

    }
}
