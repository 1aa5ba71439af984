namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    /// <summary>
    /// What the SetupAct byte of device says is in progress
    /// </summary>
    public enum SetupActEnum
    {
        NoneInProgress = 0,

        KeyboardSetupActive,

        PCSetupActive,

        WebSetupActive,

        RecordReadActive
    }
}
