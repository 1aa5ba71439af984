/*
 * Extends Input1to6ViewModel for probe inputs with a caller-supplied byte array of input types,
 * exposed through InputType1 to InputType4. From the input's probe byte it sets whether the input
 * is a counter or binary, and for binary inputs it copies the true and false state descriptions
 * from DataML according to the device input number.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.Ranges;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Settings;
using Melvitia.Types;
using Melvitia.Types.Multilogger;
using Microsoft.Win32;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    /// <summary>
    /// ViewModel dla wejść A i B
    /// </summary>
    public class SondInputViewModel : Input1to6ViewModel
    {
        /// <summary>
        /// The getters read indexes 0 to 3, so the array must hold at least four entries or they
        /// throw IndexOutOfRangeException.
        /// </summary>
        private byte[] inputsType;

        public byte InputType1
        {
            get
            {
                return inputsType[0];
            }
        }

        public byte InputType2
        {
            get
            {
                return inputsType[1];
            }
        }

        public byte InputType3
        {
            get
            {
                return inputsType[2];
            }
        }

        public byte InputType4
        {
            get
            {
                return inputsType[3];
            }
        }

        public SondInputViewModel(
            MultiLoggerMenuMainVM rootMainViewModel, DeviceInput input, byte[] inputsType)
            : base(rootMainViewModel, input)
        {
            this.inputsType = inputsType;

            // Both flags compare the same probe byte against MultiLoggerSond values.
            IsCounter = InputData.Probe.DataValue == (byte)MultiLoggerSond.Counter;
            IsBinar = InputData.Probe.DataValue == (byte)MultiLoggerSond.Binary;

            // binarne
            if (IsBinar)
            {
                // This uses the raw device number, not InputNumber: 2 means binary A (shown as
                // input 3) and 3 means binary B (shown as 4); any other number leaves the
                // descriptions untouched.
                if (InputData.Number == 2) // binar A
                {
                    BinaryStateTrueDescription = DataML.BinaryStateTrueDescriptionA;
                    BinaryStateFalseDescription = DataML.BinaryStateFalseDescriptionA;
                }
                else if (InputData.Number == 3) // binar B
                {
                    BinaryStateTrueDescription = DataML.BinaryStateTrueDescriptionB;
                    BinaryStateFalseDescription = DataML.BinaryStateFalseDescriptionB;
                }
            }
        }
    }
}
