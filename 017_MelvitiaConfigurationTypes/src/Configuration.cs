using System;
using System.Xml.Serialization;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of every device configuration: device identity (serial number, kind, firmware), the
    /// device clock, the edit-mode veto used by every Setter, and the validation result.
    /// </summary>
    public abstract class Configuration : ModelBase
    {
        /// <summary>
        /// Asks the host whether a change may be kept: it calls action_MadeDirty to keep it, or
        /// action_ClearUndoStack to take the old value back.
        /// </summary>
        public delegate void YesNoDelegate(Action action_MadeDirty, Action action_ClearUndoStack);

        /// <summary>
        /// Edit-mode veto. With no host attached every change is kept.
        /// </summary>
        [XmlIgnore]
        public YesNoDelegate FuncIsEditMode { get; set; } = (keep, revert) => keep();

        /// <summary>
        /// Time of the last change kept by a Setter.
        /// </summary>
        [XmlIgnore]
        public DateTime TimeOfLastPropertyChanged { get; set; }

        public SerialNumberType SerialNumber { get; set; } = new SerialNumberType();

        public FourBytesType Firmware { get; set; } = new FourBytesType();

        /// <summary>
        /// Device kind code (type and variant).
        /// </summary>
        public int Kind { get; set; }

        public int DevKind { get; set; }

        /// <summary>
        /// Device clock, and the PC time at which it was read.
        /// </summary>
        public DateTime TimeClock { get; set; }

        public DateTime RelatedSystemTimeClock { get; set; }

        /// <summary>
        /// True once the user set a new device time.
        /// </summary>
        public bool IsTimeChanged { get; set; }

        public ValidationError ValidationError { get; set; } = new ValidationError();

        public virtual string DeviceDescription { get; set; }

        public virtual string FirmwareBinding
        {
            get { return string.Format("{0}.{1}.{2}.{3}", Firmware.Data[0], Firmware.Data[1], Firmware.Data[2], Firmware.Data[3]); }
        }

        public virtual string FirmwareHexBinding
        {
            get { return string.Format("{0:X2}.{1:X2}.{2:X2}.{3:X2}", Firmware.Data[0], Firmware.Data[1], Firmware.Data[2], Firmware.Data[3]); }
        }

        /// <summary>
        /// Sets the device clock together with the PC time it relates to.
        /// </summary>
        public void SetTime(DateTime timeClock, DateTime relatedSystemTimeClock, bool isTimeChanged)
        {
            TimeClock = timeClock;
            RelatedSystemTimeClock = relatedSystemTimeClock;
            IsTimeChanged = isTimeChanged;
            OnPropertyChanged("TimeClock");
        }

        public virtual bool Validate()
        {
            ValidationError.ErrorList.Clear();
            return true;
        }

        public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            return null;
        }

        /// <summary>
        /// True when writing conf to the device makes the stored records unusable.
        /// </summary>
        public abstract bool IsNeedEraseRecord(Configuration conf);

        public abstract string GetChannelDescriptionExt(byte channelNumber);

        public abstract bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc);
    }
}
