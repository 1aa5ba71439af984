/*
 * Immutable row of four byte settings: a key, two interval values and a message count. The private
 * setters mean the constructor is the only place these values are assigned.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    public class JSonBufferSendingTableItem
    {
        public byte Key { get; private set; }
        public byte IntervalInBufferMode { get; private set; }
        public byte IntervalInData { get; private set; }
        public byte MessagesCount { get; private set; }

        public JSonBufferSendingTableItem(byte aKey, byte aIntervalInBufferMode, byte aIntervalInData, byte aMsgCount)
        {
            this.Key = aKey;
            this.IntervalInBufferMode = aIntervalInBufferMode;
            this.IntervalInData = aIntervalInData;
            this.MessagesCount = aMsgCount;
        }
    }
}
