using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;

namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Where a setting lies in the LAN adapter's flash: area, byte offset inside it and length.
    /// Used is false when the firmware has no such setting.
    /// </summary>
    public class SetupItemInfo
    {
        public bool Used { get; set; }

        public AreaEnum Area { get; set; }

        public int Position { get; set; }

        public int Length { get; set; }
    }
}
