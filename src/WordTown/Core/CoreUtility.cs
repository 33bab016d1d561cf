/*
 * Provides random helpers built on UnityEngine.Random: an index within a range and a
 * percentage-weighted coin flip.
 */
using UnityEngine;

namespace WordTown.Core
{
    public static class CoreUtility
    {
        /// <summary>
        /// 获取随机值的下标
        /// </summary>
        /// <param name="InRange">范围</param>
        public static int GetRandomIndex(int InRange)
        {
            // A zero or negative range returns 0 without drawing.
            if (0 >= InRange)
            {
                return 0;
            }

            return Random.Range(0, InRange);
        }

        /// <summary>
        /// 是否为正
        /// </summary>
        /// <param name="InProbability">概率（范围[0-100]）正或负（0正100负）</param>
        public static bool IsPositive(int InProbability)
        {
            switch (InProbability)
            {
                case 0:
                    return true;
                case 100:
                    return false;
                default:
                    // The draw is 1 to 100. With 30, it is true for draws of 31 to 100, which is
                    // 70 of the 100 values.
                    return Random.Range(1, 101) > InProbability;
            }
        }
    }
}
