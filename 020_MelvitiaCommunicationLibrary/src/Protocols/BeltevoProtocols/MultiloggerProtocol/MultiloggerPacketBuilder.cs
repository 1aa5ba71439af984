namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public class MultiloggerPacketBuilder : BeltevoProtocolsWithPNPacketBuilder
    {
        protected override int MaxRequestDataLength
        {
            get
            {
                return 64;
                //Limit 48 byel pouze pro ULogger - není tedy možnost jej vymazat z obecné třídy BeltevoProtocolsPacketBuilder (či alespoň aktuální verze CommLib při čtení původně netušila, že má parametr na různé používané dll jiný).
            }
        }
    }
}
