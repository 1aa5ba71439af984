namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol
{
    /// <summary>
    /// The WebSensor2 SetupAct byte carries the Beltevo setup-act bits.
    /// </summary>
    public class WebSensor2SetupActParser : SetupActParserBase
    {
        public override SetupActEnum WhatSetupActSays(byte setupActByte)
        {
            return SetupActHelper.WhatSetupActSays(setupActByte);
        }
    }
}
