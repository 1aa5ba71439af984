namespace Melvitia.Turtle.Main.Models.MultiLoggers
{
    using Melvitia.Configuration.Types.Multilogger;

    /// <summary>A measuring channel of a Multilogger offered for a display, with the input it measures</summary>
    public class MultiLoggerChannelDisplayModel : ChannelDisplayModel
    {
        public MultiLoggerChannelDisplayModel(ChannelMultilogger channel, string inputDescription)
        {
            this.ChannelNo = channel.Number;
            this.InputNo = (int)channel.Input;
            this.Description = inputDescription;
        }

        public int InputNo { get; private set; }
    }
}
