namespace Melvitia.Configuration.Types.Commeter
{
    /// <summary>
    /// One Commeter channel: its input type.
    /// </summary>
    public class ChannelCommeter : ModelBase
    {
        /// <summary>
        /// Public, so code outside this class can match PropertyChanged for InputType.
        /// </summary>
        public const string INPUT_TYPE = "InputType";

        private InputTypeEnum inputType;
        public InputTypeEnum InputType
        {
            get { return inputType; }
            set
            {
                if (inputType == value) return;

                inputType = value;
                OnPropertyChanged(INPUT_TYPE);
            }
        }
    }
}
