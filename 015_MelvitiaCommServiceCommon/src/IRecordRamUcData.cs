/*
 * Exposes a record's raw RAM bytes through one read-only property.
 */
using System.ServiceModel;

namespace Melvitia.CommService.Common
{
    public interface IRecordRamUCData
    {
        byte[] RamUcData { get; }
    }
}
