/*
 * Converts sensor readings and humidity inputs into physical quantities: thermocouple K, nickel
 * and platinum resistance sensors in both directions (reading to temperature, temperature to
 * reading), a relative humidity correction against a reference temperature, and derived values
 * such as dew point, absolute and specific humidity, mixing ratio, enthalpy and a heat index.
 * Methods that take FloatAndState either pass a non-Normal input straight back or return a
 * FloatAndStateCommon whose state is Undef and whose value is a fixed 5, 6, 7 or 8, so callers
 * must check State before using Value. CalcVapPre is the shared base for the new dew point,
 * absolute humidity and specific humidity. CalcSpecHum feeds CalcMixRatio, which feeds
 * CalcSpecEnth, so an Undef result from the first validation passes up the chain unchanged. The
 * float-returning inverse methods carry no state.
 */
using Melvitia.Types;
using ConvertUtils = EvdaVan.ConvertUtils;
using System;

namespace Melvitia.Quantities
{
    public static class Calculations
    {
        //http://www.uni-wuerzburg.de/fileadmin/14000120/Service/Download/nist_subtypes_k.txt
        /// <summary>
        /// 測温抵抗体型 熱電対
        /// type K 
        /// </summary>
        /// <param name="measVoltage"></param>
        /// <returns></returns>
        public static FloatAndState CalcTemp_Thermocouple_K(FloatAndState measVoltage)
        {
            // A reading whose state is not Normal is handed back as the same object, so its state
            // and value reach the caller untouched.
            if (measVoltage.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return measVoltage;    //不適切なデータ
            }
            var mw = measVoltage.Value;

            // Accepts only -5907 < mw < 54886, with both bounds excluded; a NaN value also fails
            // this test and gets the Undef result with value 5.
            if (!(-5907f < mw && mw < 54886f))
            {
                return new FloatAndStateCommon(5f, ConvertUtils.FloatStateEnum.Undef);
            }

            double t90;
            // Three polynomial ranges split at 0 and 20644; the first two have no constant term,
            // so an input of 0 gives 0. Example in the middle range: mw = 1000 gives 25.08355 +
            // 0.0786 - 0.2503 + 0.0832 - 0.0123 + 0.0010, about 24.98.
            if (mw < 0f)
            {
                t90 = 0.025173462 * mw +
                      (-1.1662878E-06) * mw * mw +
                      (-1.0833638E-09) * mw * mw * mw +
                      (-8.977354E-13) * mw * mw * mw * mw +
                      (-3.7342377E-16) * mw * mw * mw * mw * mw +
                      (-8.6632643E-20) * mw * mw * mw * mw * mw * mw +
                      (-1.0450598E-23) * mw * mw * mw * mw * mw * mw * mw +
                      (-5.1920577E-28) * mw * mw * mw * mw * mw * mw * mw * mw;
            }
            else if (mw < 20644f)
            {
                t90 = 0.02508355 * mw +
                      7.860106E-08 * mw * mw +
                      (-2.503131E-10) * mw * mw * mw +
                      8.31527E-14 * mw * mw * mw * mw +
                      (-1.228034E-17) * mw * mw * mw * mw * mw +
                      9.804036E-22 * mw * mw * mw * mw * mw * mw +
                      (-4.41303E-26) * mw * mw * mw * mw * mw * mw * mw +
                      1.057734E-30 * mw * mw * mw * mw * mw * mw * mw * mw +
                      (-1.052755E-35) * mw * mw * mw * mw * mw * mw * mw * mw * mw;
            }
            else
            {
                t90 = (-131.8058) +
                      0.04830222 * mw +
                      (-1.646031E-06) * mw * mw +
                      5.464731E-11 * mw * mw * mw +
                      (-9.650715E-16) * mw * mw * mw * mw +
                      8.802193E-21 * mw * mw * mw * mw * mw +
                      (-3.11081E-26) * mw * mw * mw * mw * mw * mw;
            }
            return new FloatAndStateCommon((float)t90, ConvertUtils.FloatStateEnum.Normal);
        }

        /// <summary>
        /// 温度から100[Ω]測温抵抗体熱電対によるデジタル入力値を求める
        /// </summary>
        /// <param name="temp">温度[℃]</param>
        /// <returns></returns>
        public static float CalcVoltage_Thermocouple_K(float temp)
        {
            // Both bounds are excluded, and a NaN temperature also fails the test, so this throws
            // rather than returning a value.
            if (!(-270f < temp) || !(temp < 1372f))
            {
                throw new ArgumentException("Temperature is over limit");
            }
            double vv;
            // Below 0 a pure polynomial is used, which is 0 at 0. At and above 0 the constant
            // -17.600413686 is nearly cancelled by the exponential term:
            // 118.5976·exp(-0.0001183432·126.9686²) ≈ 118.5976·0.1484 ≈ 17.60. Both branches
            // therefore meet near 0 at 0 °C.
            if (temp < 0f)
            {
                vv = 39.450128025 * temp +
                     0.023622373598 * temp * temp +
                     (-0.00032858906784) * temp * temp * temp +
                     (-0.0000049904828777) * temp * temp * temp * temp +
                     (-0.000000067509059173) * temp * temp * temp * temp * temp +
                     (-0.00000000057410327428) * temp * temp * temp * temp * temp * temp +
                     (-0.0000000000031088872894) * temp * temp * temp * temp * temp * temp * temp +
                     (-0.000000000000010451609365) * temp * temp * temp * temp * temp * temp * temp * temp +
                     (-0.000000000000000019889266878) * temp * temp * temp * temp * temp * temp * temp * temp * temp +
                     (-0.000000000000000000016322697486) * temp * temp * temp * temp * temp * temp * temp * temp * temp * temp;
            }
            else
            {
                vv = (-17.600413686) +
                     38.921204975 * temp +
                     0.018558770032 * temp * temp +
                     (-0.000099457592874) * temp * temp * temp +
                     0.00000031840945719 * temp * temp * temp * temp +
                     (-0.00000000056072844889) * temp * temp * temp * temp * temp +
                     0.00000000000056075059059 * temp * temp * temp * temp * temp * temp +
                     (-0.00000000000000032020720003) * temp * temp * temp * temp * temp * temp * temp +
                     0.000000000000000000097151147152 * temp * temp * temp * temp * temp * temp * temp * temp +
                     (-0.000000000000000000000012104721275) * temp * temp * temp * temp * temp * temp * temp * temp * temp +
                     (118.5976 * Math.Exp(-0.0001183432 * (temp - 126.9686) * (temp - 126.9686)));
            }

            return (float)vv;
        }

        /// <summary>
        /// 測温抵抗体型 ニッケル
        /// Ni1000
        /// </summary>
        /// <param name="measResist">測定抵抗値</param>
        /// <returns></returns>
        public static FloatAndState CalcTemp_Ni(FloatAndState measResist)
        {
            if (measResist.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return measResist;    //不適切なデータ
            }

            double ni_resist = measResist.Value;
            double ni_temp;

            // Two fourth-degree polynomials in nested form are chosen by whether the resistance is
            // below 1618. Tracing 1000 through the first: ((−9.646537e-12·1000 + 5.692404e-8)·1000
            // − 1.536441e-4)·1000 + 0.3574185 = 0.2510519, and times 1000 minus 251.0519 gives
            // about 0 °C, matching CalcResist_Ni(0) = 1000.
            if (ni_resist < 1618)
            {
                ni_temp =
                    (ni_resist * ((ni_resist * ((ni_resist * ((ni_resist * -0.000000000009646537) + (0.00000005692404))) - 0.0001536441)) + 0.3574185)) - 251.0519
                ;
            }
            else
            {
                ni_temp =
                    (ni_resist * ((ni_resist * ((ni_resist * ((ni_resist * -0.0000000000004846800) + (0.000000007170590))) - 0.0000525280)) + 0.2663550)) - 220.471
                ;
            }
            // The range check runs after the conversion, so -50 and 300 are accepted, while
            // anything outside them, or NaN, gives Undef with value 5; the resistance itself is
            // never range-checked.
            if (!(ni_temp >= -50) || !(ni_temp <= 300))
            {
                return new FloatAndStateCommon(5f, ConvertUtils.FloatStateEnum.Undef);
            }
            return new FloatAndStateCommon((float)ni_temp, ConvertUtils.FloatStateEnum.Normal);
        }

        /// <summary>
        /// 温度から1000[Ω]測温抵抗体 ニッケル型 抵抗値を求める
        /// </summary>
        /// <param name="temp">温度[℃]</param>
        /// <returns></returns>
        public static float CalcResist_Ni(float temp)
        {
            // The polynomial uses only the first, second, fourth and sixth powers of temp, and no
            // range is enforced. At 0 it gives exactly 1000; at 100 it gives 1000·(1 + 0.5485 +
            // 0.0665 + 0.002805 − 0.00002) ≈ 1617.8, close to the 1618 branch point in
            // CalcTemp_Ni.
            return (float)(1000.0 * (1.0 + 0.005485 * temp + 0.00000665 * temp * temp + 0.00000000002805 * temp * temp * temp * temp - 0.0000000000000000200 * temp * temp * temp * temp * temp * temp));
        }

        /// <summary>
        /// 測温抵抗体型 白金
        /// Pt1000
        /// </summary>
        /// <param name="measResist">測定抵抗値</param>
        /// <returns></returns>
        public static FloatAndState CalcTemp_Pt1000(FloatAndState measResist)
        {
            if (measResist.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return measResist;    //不適切なデータ
            }

            // Works on the ratio to 1000 so the constants below are scale-free; 1000 Ω gives a
            // ratio of exactly 1, which is where the two branches switch.
            double pt_resist = measResist.Value / 1000.0;
            double pt_temp;

            // The fourth-degree polynomial below sums to about 0 at ratio 1, matching the other
            // branch there, so the switch is continuous.
            if (pt_resist < 1)
            {
                pt_temp = (pt_resist * ((pt_resist * ((pt_resist * ((pt_resist * 1.7389080065E+00) - 9.9602551510E+00)) + 2.8548406119E+01)) + 2.2163854354E+02)) - 2.4196560251E+02;

            }
            else
            {
                double w;

                // Solves 1 + 0.0039083·t − 5.775e-7·t² = ratio, the quadratic CalcResist_Pt1000
                // uses for t ≥ 0. Here 3383.805 is 0.0039083/(2·5.775e-7) and 1.14501e7 is about
                // its square. With ratio 1, w equals that square and pt_temp = 3383.805 − 3383.805
                // ≈ 0.
                w = 1.1450137838581778E+07 - ((pt_resist - 1.0E+00) / 5.775e-7);
                // w drops below 0 only when the ratio exceeds about 7.61, past the top of the
                // parabola; the 9999 set then fails the range check below and becomes Undef.
                if (w >= 0)
                {
                    pt_temp = 3.38380523059200E+03 - Math.Sqrt(w);
                }
                else
                {
                    pt_temp = 9999.0;
                }
            }

            // -210 and 650 are inclusive; values outside them, the 9999 value and NaN all give
            // Undef with value 5.
            if (!(pt_temp >= -210) || !(pt_temp <= 650))
            {
                return new FloatAndStateCommon(5f, ConvertUtils.FloatStateEnum.Undef);
            }

            return new FloatAndStateCommon((float)pt_temp, ConvertUtils.FloatStateEnum.Normal);
        }

        /// <summary>
        /// 温度から1000[Ω]測温抵抗体 白金型 抵抗値を求める
        /// </summary>
        /// <param name="temp">温度[℃]</param>
        /// <returns></returns>
        public static float CalcResist_Pt1000(float temp)
        {
            double res;
            // The extra term −4.183e-12·(t−100)·t³ applies only below 0 and is 0 at t = 0, so both
            // branches agree there. Example: 100 °C gives 1000·(1 + 0.39083 − 0.005775) =
            // 1385.055, and −100 °C gives 1000·(1 − 0.39083 − 0.005775 − 0.000837) ≈ 602.56.
            if (temp < 0)
            {
                res = 1000.0 * (1.0 + 0.0039083 * temp - 0.0000005775 * temp * temp - 0.0000000000041830 * (temp - 100) * temp * temp * temp);
            } else
            {
                res = 1000.0 * (1.0 + 0.0039083 * temp - 0.0000005775 * temp * temp);
            }

            return (float)res;
        }

        /// <summary>
        /// 比較温度(補正する温度)と、検査対象温度(露点計の場合は接続元(湿度部分)の温度)から
        /// 対象温度下の測定湿度を算出する
        /// 温度から、温度特性の範囲に応じて補正式を飛ばしてから相対湿度を求められるよう、再構成
        /// </summary>
        /// <param name="measRelHum">比較温度下の測定湿度</param>
        /// <param name="compTemp">対象温度</param>
        public static FloatAndState CalcRelHum(FloatAndState measRelHum, FloatAndState compTemp)
        {
            if (measRelHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return measRelHum;    //不適切なデータ
            }

            // The reference temperature may be null and is checked separately. A missing or
            // non-Normal one gives Undef with value 6, which differs from the humidity's own state
            // passed back above.
            if (compTemp == null || compTemp.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(6f, ConvertUtils.FloatStateEnum.Undef);
            }

            double y;
            y = measRelHum.Value;
            double x1;
            // First stage is a three-piece linear map of the reading that breaks at 10 and 34. The
            // pieces nearly join at those points: 9.96 vs 10.05 at 10, and 32.81 vs 32.80 at 34.
            if (y < 10)
            {
                x1 = 0.715 * y + 2.81;
            }
            else if (y >= 10 && y < 34)
            {
                x1 = 0.9482758 * y + 0.57;
            }
            else
            {
                x1 = 1.029411 * y - 2.2;
            }
            double ta;
            ta = compTemp.Value;
            double a;
            double b;
            // Second stage picks slope a and offset b by temperature band (≤ −10, up to 30, up to
            // 80, above 80). In every band except the middle one, the choice also depends on
            // whether x1 is below 30 (below 0 above 80). The ≤ −10 band with x1 ≥ 30 reuses the
            // middle band's formulas.
            if (ta <= -10)
            {
                if (x1 < 30)
                {
                    a = 0.0049 * ta - 0.029;
                    b = -0.0435 * ta - 1.57;
                }
                else
                {
                    a = 0.000996 * ta - 0.0256;
                    b = 0.0789 * ta - 1.66;
                }
            }
            else if (ta > -10 && ta <= 30)
            {
                a = 0.000996 * ta - 0.0256;
                b = 0.0789 * ta - 1.66;
            }
            else if (ta > 30 && ta <= 80)
            {
                if (x1 < 30)
                {
                    a = 0.00067 * ta - 0.010;
                    b = 0.1055 * ta - 2.61;
                }
                else
                {
                    a = 0.000264 * ta - 0.00358;
                    b = 0.1143 * ta - 2.72;
                }
            }
            else
            {
                if (x1 < 0)
                {
                    a = -0.0035 * ta + 0.557;
                    b = 0.083 * ta - 0.042;
                }
                else
                {
                    a = 0.019;
                    b = 0.0857 * ta - 0.4;
                }
            }
            // Example: a reading of 50 at 20 °C gives x1 = 49.2706, a = −0.00568 and b = −0.082,
            // so x = 49.2706 − 0.2799 − 0.082 ≈ 48.91.
            double x = x1 + x1 * a + b;

            // Results below −20 or above 1000 are rejected as Undef with value 5. Results in
            // −20..0 are clamped to 0 and those in 100..1000 to 100, and both are still reported
            // Normal.
            if (x < -20 || x > 1000)
            {
                return new FloatAndStateCommon(5f, ConvertUtils.FloatStateEnum.Undef);
            }
            else if (x < 0)
            {
                x = 0;
            }
            else if (x > 100)
            {
                x = 100;
            }

            return new FloatAndStateCommon((float)x, ConvertUtils.FloatStateEnum.Normal);
        }

        /// <summary>
        /// 温度と相対湿度から、水蒸気分圧 [Pa]を求める
        /// </summary>
        /// <param name="temp">乾球温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <returns>水蒸気分圧 [Pa]</returns>
        public static double CalcVapPre(double temp, double relHum)
        {
            double s;
            // Saturation pressure comes from an exponential of t/(c + t), with separate constants
            // at and above 0 and below it; both give 610.78 at 0. Example: 20 °C gives
            // 610.78·exp(341.617/254.175) ≈ 610.78·3.8345 ≈ 2342 Pa, so 50 % returns about 1171
            // Pa. Inputs are not validated here.
            if (temp >= 0)
            {
                s = 610.78 * Math.Exp((17.08085 * temp) / (234.175 + temp));
            }
            else
            {
                s = 610.78 * Math.Exp((17.84362 * temp) / (245.425 + temp));
            }
            double h = s * relHum / 100;

            return h;
        }

        /// <summary>
        /// 旧式露点計算
        /// </summary>
        /// <param name="temp">起点(乾球)温度</param>
        /// <param name="relHum">起点(相対温度)温度</param>
        /// <returns>露点温度</returns>
        public static FloatAndState CalcDewPoint_Old(FloatAndState temp, FloatAndState relHum)
        {
            if (temp == null || temp.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(7f, ConvertUtils.FloatStateEnum.Undef);
            }
            if (relHum == null || relHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(8f, ConvertUtils.FloatStateEnum.Undef);
            }
            double rh = relHum.Value / 100;
            // A zero humidity is replaced by 2^-127 so that Math.Log below returns a large
            // negative number instead of negative infinity.
            if (rh == 0)
            {
                rh = Math.Pow(2, -127);
            }
            double tem = temp.Value;

            double wtemp;
            // wtemp combines a temperature term with ln(rh); the formula is chosen by the sign of
            // the dry-bulb temperature.
            if (tem < 0)
            {
                wtemp = 28.93 - 6148.6 / (273.15 + tem) + Math.Log(rh);
            }
            else
            {
                wtemp = 6.415 + (17.27 * tem) / (237.7 + tem) + Math.Log(rh);
            }

            double r;
            // r is recovered from wtemp, split at 6.41. Example: 20 °C and 50 % give wtemp = 6.415
            // + 1.34032 − 0.69315 = 7.06217, so r = (−1524.9 + 1678.68)/(23.685 − 7.06217) ≈ 9.25
            // °C.
            if (wtemp >= 6.41)
            {
                r = (-1524.9 + 237.7 * wtemp) / (23.685 - wtemp);
            }
            else
            {
                r = (6148.6 / (28.925 - wtemp)) - 273.15;
            }
            return new FloatAndStateCommon((float)r, ConvertUtils.FloatStateEnum.Normal);
        }

        /// <summary>
        /// 新式露点計算
        /// </summary>
        /// <param name="temp">起点(乾球)温度[C]</param>
        /// <param name="relHum">起点(相対温度)温度[%]</param>
        /// <returns>露点温度[C]</returns>
        public static FloatAndState CalcDewPoint_New(FloatAndState temp, FloatAndState relHum)
        {
            if (temp == null || temp.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(7f, ConvertUtils.FloatStateEnum.Undef);
            }
            if (relHum == null || relHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(8f, ConvertUtils.FloatStateEnum.Undef);
            }
            double vapPre=CalcVapPre(temp.Value, relHum.Value);
            // CalcVapPre has no checks of its own, so a humidity of 0 or below is caught here as
            // Undef with value 5 before Math.Log is applied.
            if (vapPre <= 0)
            {
                return new FloatAndStateCommon(5f, ConvertUtils.FloatStateEnum.Undef);
            }
            // Dividing by 610.78 leaves the exponential factor. The branches then solve ln(e) =
            // c1·t/(c2 + t) for t with the same constants CalcVapPre chose, with the branch
            // following the dry-bulb temperature, not the dew point. Example: 20 °C and 50 % give
            // ln(e) = 1.34402 − 0.69315 = 0.65087, and r = −0.65087·234.175/(0.65087 − 17.08085) ≈
            // 9.28 °C.
            double e = vapPre / 610.78;
            double tem = temp.Value;

            double r;
            if (tem >= 0)
            {
                r = (-Math.Log(e) * 234.175) / (Math.Log(e) - 17.08085);
            }
            else
            {
                r = (-Math.Log(e) * 245.425) / (Math.Log(e) - 17.84362);
            }

            return new FloatAndStateCommon((float)r, ConvertUtils.FloatStateEnum.Normal);
        }

        /// <summary>
        /// 絶対湿度を計算する
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <param name="pressure">標準大気圧</param>
        /// <returns>絶対湿度[g/m3]</returns>
        public static FloatAndState CalcAbsHum(FloatAndState temp, FloatAndState relHum, double pressure)
        {
            if (temp == null || temp.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(7f, ConvertUtils.FloatStateEnum.Undef);
            }
            if (relHum == null || relHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(8f, ConvertUtils.FloatStateEnum.Undef);
            }
            double v = CalcVapPre(temp.Value, relHum.Value);

            // Vapour pressure is divided by the absolute temperature and scaled by 2.1667.
            // Example: 20 °C and 50 % give 2.1667·1171/293.15 ≈ 8.66 g/m³.
            double r = 2.1667 * v / (temp.Value + 273.15);

            return new FloatAndStateCommon((float)r, ConvertUtils.FloatStateEnum.Normal);
        }
        /// <summary>
        /// 絶対湿度を計算する
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <returns>絶対湿度[g/m3]</returns>
        public static FloatAndState CalcAbsHum(FloatAndState temp, FloatAndState relHum)
        {
            // This overload and the other two-argument overloads below supply 101325.0 as the
            // pressure.
            return CalcAbsHum(temp, relHum, 101325.0);
        }


        /// <summary>
        /// 比湿(比較温度,相対湿度から算出)
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <param name="pressure">標準大気圧</param>
        /// <returns>比湿</returns>
        public static FloatAndState CalcSpecHum(FloatAndState temp, FloatAndState relHum, double pressure)
        {
            if (temp == null || temp.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(7f, ConvertUtils.FloatStateEnum.Undef);
            }
            if (relHum == null || relHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(8f, ConvertUtils.FloatStateEnum.Undef);
            }
            double v = CalcVapPre(temp.Value, relHum.Value);

            // Example: 20 °C, 50 % and 101325 give 622·1171/(101325 − 442.6) ≈ 7.22.
            double r = 622 * v / (pressure - 0.378 * v);

            return new FloatAndStateCommon((float)r, ConvertUtils.FloatStateEnum.Normal);
        }
        /// <summary>
        /// 比湿(比較温度,相対湿度から算出)
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <returns>比湿</returns>
        public static FloatAndState CalcSpecHum(FloatAndState temp, FloatAndState relHum)
        {
            return CalcSpecHum(temp, relHum, 101325.0);
        }

        /// <summary>
        /// 混合比(比較温度,相対湿度から絶対湿度[‰]を算出)
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <param name="pressure">標準大気圧</param>
        /// <returns>混合比[‰]</returns>
        public static FloatAndState CalcMixRatio(FloatAndState temp, FloatAndState relHum, double pressure)
        {
            // Validation is left to CalcSpecHum, and its Undef results with values 7 or 8 pass
            // through unchanged.
            var specHum = CalcSpecHum(temp, relHum, pressure);
            if (specHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return specHum;    //不適切なデータ
            }
            // Converts q to a mixing ratio with 1000·q/(1000 − q); for example, q = 7.22 gives
            // about 7.27.
            double r = 1000 * specHum.Value / (1000 - specHum.Value);

            return new FloatAndStateCommon((float)r, ConvertUtils.FloatStateEnum.Normal);
        }
        /// <summary>
        /// 混合比(比較温度,相対湿度から絶対湿度[‰]を算出)
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <returns>混合比[‰]</returns>
        public static FloatAndState CalcMixRatio(FloatAndState temp, FloatAndState relHum)
        {
            return CalcMixRatio(temp, relHum, 101325.0);
        }

        /// <summary>
        /// 比湿エンタルピ
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <param name="pressure">標準大気圧[Pa]</param>
        /// <returns>湿り空気の比(種類)エンタルピ</returns>
        public static FloatAndState CalcSpecEnth(FloatAndState temp, FloatAndState relHum, double pressure)
        {

            // temp is dereferenced below only after this call has confirmed that it is non-null
            // and Normal.
            var mixRatio = CalcMixRatio(temp, relHum, pressure);
            if (mixRatio.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return mixRatio;    //不適切なデータ
            }
            // Example: 20 °C with a mixing ratio of 7.2725 gives 1.00545·20 + (2500.827 +
            // 37.179)·0.0072725 ≈ 20.11 + 18.46 = 38.57.
            double r = 1.00545 * temp.Value + (2500.827 + 1.85894 * temp.Value) * mixRatio.Value / 1000;

            return new FloatAndStateCommon((float)r, ConvertUtils.FloatStateEnum.Normal);
        }
        /// <summary>
        /// 比湿エンタルピ
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <returns>湿り空気の比(種類)エンタルピ</returns>
        public static FloatAndState CalcSpecEnth(FloatAndState temp, FloatAndState relHum)
        {
            return CalcSpecEnth(temp, relHum, 101325.0);
        }

        /// <summary>
        /// 不快指数
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <param name="pressure">標準大気圧</param>
        /// <returns>不快指数</returns>
        public static FloatAndState CalcHumIndex(FloatAndState temp, FloatAndState relHum, double pressure)
        {
            if (temp == null || temp.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(7f, ConvertUtils.FloatStateEnum.Undef);
            }
            if (relHum == null || relHum.State != EvdaVan.ConvertUtils.FloatStateEnum.Normal)
            {
                return new FloatAndStateCommon(8f, ConvertUtils.FloatStateEnum.Undef);
            }
            // Example: 30 °C and 50 % give 3.056·10^0.84049 ≈ 21.17, so f = 11.17·5/9 ≈ 6.20 and
            // the result is about 36.20.
            double f = (0.06112 * relHum.Value * Math.Pow(10.0, 7.5 * temp.Value / (237.7 + temp.Value)) - 10.0) * 5.0 / 9.0;

            double id;
            // A non-positive adjustment is dropped, so the result is never below the input
            // temperature.
            if (f <= 0)
            {
                id = temp.Value;
            }
            else
            {
                id = temp.Value + f;
            }

            return new FloatAndStateCommon((float)id, ConvertUtils.FloatStateEnum.Normal);
        }
        /// <summary>
        /// 不快指数
        /// </summary>
        /// <param name="temp">温度[C]</param>
        /// <param name="relHum">相対湿度[%]</param>
        /// <returns>不快指数</returns>
        public static FloatAndState CalcHumIndex(FloatAndState temp, FloatAndState relHum)
        {
            return CalcHumIndex(temp, relHum, 101325.0);
        }


        /// <summary>
        /// 2点から理論(一次)式の係数を算出する
        /// </summary>
        /// <param name="x1">電圧1点目</param>
        /// <param name="y1">物理量1点目</param>
        /// <param name="x2">電圧2点目</param>
        /// <param name="y2">物理量2点目</param>
        /// <param name="q">理論式 Y = K * X + θ</param>
        /// <param name="k">理論式 Y = K * X + θ</param>
        /// <returns></returns>
        public static bool CalcLineFormula(float x1, float y1, float x2, float y2, out float q, out float k)
        {
            q = 0f;
            k = 0f;
            // Both outputs are zeroed first, so when the points share an x the caller gets k = 0
            // and q = 0 with a false result instead of a division by zero.
            if (x1 == x2)
            {
                return false;
            }
            // Example: (1, 5) and (3, 9) give k = 4/2 = 2 and q = 9 − 2·3 = 3, that is Y = 2X + 3.
            k = (y2 - y1) / (x2 - x1);
            q = y2 - (k * x2);
            return true;
        }

    }
}
