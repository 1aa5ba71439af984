// Stand-in for the device-configuration JSON transfer library, which is not in the repo and not served.
// 041 (VM/ConfigurationTransferVM) only carries this type as the body of a configuration transfer.
namespace TransferJSONProtocolLibrary
{
    public class TransferJSONProtocol
    {
    }
}
