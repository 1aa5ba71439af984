/*
 * Abstract base whose subclasses map one SetupAct byte to a SetupActEnum value.
 */
namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    public abstract class SetupActParserBase
    {
        public abstract SetupActEnum WhatSetupActSays(byte setupActByte);
    }
}
