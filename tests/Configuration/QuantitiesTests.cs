/*
 * Checks humidity calculations, the running mean kinetic temperature and unit conversions against
 * known reference values.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Quantities;
using Melvitia.Types;
using Xunit;

namespace Melvitia.Tests.Configuration
{
    public class QuantitiesTests
    {
        [Fact]
        public void HumidityQuantitiesAtRoomConditions()
        {
            var t = new FloatAndStateCommon(20f);
            var rh = new FloatAndStateCommon(50f);
            Assert.Equal(9.3, Calculations.CalcDewPoint_New(t, rh).Value, 1);
            Assert.InRange(Calculations.CalcAbsHum(t, rh).Value, 8.6, 8.7);
            // A null temperature gives a result in the Undef state instead of a value.
            Assert.Equal(EvdaVan.ConvertUtils.FloatStateEnum.Undef, Calculations.CalcDewPoint_New(null, rh).State);
        }

        [Fact]
        public void MeanKineticTemperatureOfCelsiusReadings()
        {
            var mkt = new RunningMKT();
            mkt.Push(20f);
            // The MKT of a single reading equals that reading.
            Assert.Equal(20.0, mkt.Value, 2);

            mkt = new RunningMKT();
            mkt.Push(0f);
            mkt.Push(20f);
            // weighted towards the warmer reading, above the 10 °C mean
            Assert.Equal(14.8, mkt.Value, 1);
        }

        [Fact]
        public void UnitsConvert()
        {
            Assert.Equal(212f, UnitConverter.ConvertValue(100f, TemperatureUnitEnum.celsius, TemperatureUnitEnum.fahrenheit));
            // The true flag converts a temperature difference. A 10 °C difference is 18 °F, scaled
            // by 1.8 without the 32° offset.
            Assert.Equal(18f, UnitConverter.ConvertValue(10f, TemperatureUnitEnum.celsius, TemperatureUnitEnum.fahrenheit, true));
            Assert.Equal(101.325, UnitConverter.ConvertValue(1013.25f, PressureUnitEnum.hPa, PressureUnitEnum.kPa), 3);
            // 1013.25 hPa is one standard atmosphere, which is 101.325 kPa and 760 mmHg, the
            // latter checked to whole units.
            Assert.Equal(760.0, UnitConverter.ConvertValue(1013.25f, PressureUnitEnum.hPa, PressureUnitEnum.mmHg), 0);
        }
    }
}
