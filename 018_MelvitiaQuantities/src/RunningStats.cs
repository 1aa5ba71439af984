using System;

namespace Melvitia.Quantities
{
    /// <summary>
    /// データを追加しながら統計値を計算するクラス
    /// </summary>
    public class RunningStats
    {
        private float sumV;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RunningStats()
        {
            Clear();
        }

        /// <summary>
        /// サンプル数
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// 平均値を取得する。
        /// </summary>
        public float Mean { get; private set; }

        /// <summary>
        /// 分散を取得する。
        /// </summary>
        public float Variance => (Count <= 1) ? 0.0f : (sumV / Count);

        /// <summary>
        /// 標準偏差を取得する。
        /// </summary>
        public float StandardDeviation => (float)Math.Sqrt(Variance);

        /// <summary>
        /// 保持している内容を（すべて）クリアする。
        /// </summary>
        public void Clear()
        {
            Count = 0;
            Mean = 0;
            sumV = 0;
        }

        /// <summary>
        /// 新たなサンプル値を追加し、統計値を更新する。
        /// </summary>
        /// <param name="x">サンプル値。</param>
        public void Push(float x)
        {
            Count++;
            var oldMean = Mean;
            Mean += (x - Mean) / Count;
            sumV += (x - Mean) * (x - oldMean);
        }
    }
}
