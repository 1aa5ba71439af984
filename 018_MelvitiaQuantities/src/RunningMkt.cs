/*
 * Accumulates a mean kinetic temperature. Push turns each Celsius sample into exp(−DeltaH/(R·T)),
 * with T in kelvin, and folds it into a running average; Value inverts that average back to
 * Celsius. With the defaults, DeltaH/R is 10000 K.
 */
using System;

namespace Melvitia.Quantities
{
    /// <summary>
    /// MKTの計算
    /// </summary>
    public class RunningMKT
    {
        private const double DELTA_H = 83.14472;
        private const double R = 0.008314472;
        private const double KELVIN = 273.15;

        private double sumExp;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RunningMKT()
        {
            DeltaH = DELTA_H;
            Clear();
        }

        /// <summary>
        /// 局所的温度を計算するための活性化エネルギー。初期値は83.14472。
        /// </summary>
        public double DeltaH { get; set; }

        /// <summary>
        /// サンプル数
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// 現時点のMKTを取得する。
        /// </summary>
        public float Value => (float)(-DeltaH / R / Math.Log(sumExp) - KELVIN);

        /// <summary>
        /// 保持している内容を（すべて）クリアする。
        /// </summary>
        public void Clear()
        {
            Count = 0;
            sumExp = 0.0;
        }

        /// <summary>
        /// 温度の計測値を追加する。
        /// </summary>
        /// <param name="t">温度の計測値（℃）</param>
        public void Push(float t)
        {
            Count++;
            double tk = t + KELVIN;
            double x = (tk <= 0) ? 0.0 : Math.Exp(-DeltaH / (R * tk));
            // This keeps an incremental mean: terms 0.2 then 0.4 give 0.2, then 0.2 + (0.4 −
            // 0.2)/2 = 0.3. Samples at or below absolute zero add 0.
            sumExp += (x - sumExp) / Count;
        }
    }
}
