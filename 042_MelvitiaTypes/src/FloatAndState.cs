using System;
using EvdaVan.ConvertUtils;

namespace Melvitia.Types
{
    /// <summary>
    /// A measured value and its state; a value that is not Normal holds the state's code.
    /// </summary>
    [Serializable]
    public class FloatAndState
    {
        public float Value { get; set; }

        public FloatStateEnum State { get; set; }

        protected FloatAndState()
        {
        }

        /// <summary>
        /// Reads the 4 byte device float at offset; a no-number pattern gives DataError with its
        /// code as value.
        /// </summary>
        public FloatAndState(byte[] data, int offset)
        {
            float value;
            uint flags;
            State = Numerics.BytesToFloat(data, offset, out value, out flags) ? FloatStateEnum.Normal : FloatStateEnum.DataError;
            Value = value;
        }

        public override string ToString()
        {
            return State == FloatStateEnum.Normal ? Value.ToString() : string.Format("{0} ({1})", State, Value);
        }
    }

    [Serializable]
    public class FloatAndStateCommon : FloatAndState
    {
        public FloatAndStateCommon(float value) : this(value, FloatStateEnum.Normal)
        {
        }

        public FloatAndStateCommon(float value, FloatStateEnum state)
        {
            Value = value;
            State = state;
        }
    }
}
