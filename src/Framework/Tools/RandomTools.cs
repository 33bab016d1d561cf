using UnityEngine;

namespace Framework.Tools
{
    public static class RandomTools
    {
        /// <summary>
        /// InCount distinct indexes drawn from [0, InRange) in random order; (n, n) is a permutation.
        /// </summary>
        public static int[] GetIndexes(int InCount, int InRange)
        {
            int[] indexes = new int[InRange];
            for (int i = 0; i < InRange; i++)
            {
                indexes[i] = i;
            }
            int[] result = new int[InCount];
            for (int i = 0; i < InCount; i++)
            {
                int pick = Random.Range(i, InRange);
                result[i] = indexes[pick];
                indexes[pick] = indexes[i];
            }
            return result;
        }

        /// <summary>
        /// A value in [0, InRange), or 0 when InRange &lt;= 0.
        /// </summary>
        public static int GetRandomIndex(int InRange)
        {
            return WordTown.Core.CoreUtility.GetRandomIndex(InRange);
        }
    }
}
