/*
 * Checks packed-BCD serial number conversion and how FloatAndState reads device floats that may
 * carry an error code.
 */
using System;
using EvdaVan.ConvertUtils;
using Melvitia.Types;
using Xunit;

namespace Melvitia.Tests.Foundations
{
    public class ConvertUtilsTests
    {
        [Fact]
        public void BcdSerialNumbersRoundTrip()
        {
            byte[] bcd = new byte[6];
            // Four bytes from offset 1 hold eight digits, two per byte with the most significant
            // first, so 12345678 becomes 12 34 56 78 in hex and the surrounding bytes stay zero.
            Numerics.IntToBcd(12345678, bcd, 1, 4);
            Assert.Equal(new byte[] { 0, 0x12, 0x34, 0x56, 0x78, 0 }, bcd);
            Assert.Equal(12345678, Numerics.BcdSnToInt(bcd, 1));

            // Erased memory is no serial number; a number wider than its bytes is refused.
            Assert.Equal(-1, Numerics.BcdSnToInt(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0));
            // 123456789 has nine digits and would need five bytes, one more than the four allowed.
            Assert.Throws<ArgumentOutOfRangeException>(() => Numerics.IntToBcd(123456789, new byte[4], 0, 4));
            Assert.Throws<ArgumentOutOfRangeException>(() => Numerics.IntToBcd(100));
        }

        [Fact]
        public void DeviceFloatsCarryTheirState()
        {
            var value = new FloatAndState(BitConverter.GetBytes(21.5f), 0);
            Assert.Equal(FloatStateEnum.Normal, value.State);
            Assert.Equal(21.5f, value.Value);

            var error = new FloatAndState(BitConverter.GetBytes(0x7F800039u), 0);
            Assert.Equal(FloatStateEnum.DataError, error.State);
            Assert.Equal(57f, error.Value);
        }
    }
}
