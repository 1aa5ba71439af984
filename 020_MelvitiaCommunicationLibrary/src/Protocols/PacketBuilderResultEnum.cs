namespace Melvitia.CommunicationLibrary.Protocols
{
    /// <summary>
    /// Stav procesu doskladání packetu z jednotlivých znaků.
    /// </summary>
    public enum PacketBuilderResultEnum
    {
        Ok = 0,

        /// <summary>
        /// Nejsou prozatím přijata všechna data pro sestavení packetu
        /// </summary>
        NotAllData

    }
}
