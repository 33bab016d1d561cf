/*
 * Holds a level-generation recipe as a Unity asset. It has a word pool, ranges for how many words
 * and how long they are, percentages for two per-word flags, and a lock range. GetWordNum and
 * GetLockProb draw concrete values from the ranges. The two Get…ProbArray methods turn a
 * percentage into one flag per word through CalculateProbArray; MapTools sizes those arrays to the
 * final word count. Clone makes an independent copy, including a deep copy of Map.
 */
using UnityEngine;

public class LevelMapData : ScriptableObject
{
    /// <summary>
    /// 地图主题
    /// </summary>
    public string Theme;

    /// <summary>
    /// 备选词库
    /// </summary>
    public string[] Words;

    /// <summary>
    /// 使用单词数最小数
    /// </summary>
    public int WordMinNum;

    /// <summary>
    /// 使用单词数最大数
    /// </summary>
    public int WordMaxNum;

    /// <summary>
    /// 单词大小最小值
    /// </summary>
    public int WordMinLen;

    /// <summary>
    /// 单词大小最大值
    /// </summary>
    public int WordMaxLen;

    /// <summary>
    /// 是否取低频词（优先取低频词）
    /// </summary>
    public bool IsLowFrequency;

    /// <summary>
    /// 回文概率值（概率*总数）
    /// </summary>
    public int FlashbackProb;

    /// <summary>
    /// 横向出现的概率值（概率*总数）
    /// </summary>
    public int OrientationProb;

    /// <summary>
    /// 锁头概率值（最小概率）
    /// </summary>
    public int LockMinProb;

    /// <summary>
    /// 锁头概率值（最大概率）
    /// </summary>
    public int LockMaxProb;

    /// <summary>
    /// 第一滴提示概率
    /// </summary>
    public int FirstStepProb;

    /// <summary>
    /// 流程地图
    /// </summary>
    public MapData Map;

    /// <summary>
    /// 获取需要放置的单词个数
    /// </summary>
    public int GetWordNum()
    {
        // Random.Range with ints excludes its maximum, so the +1 makes WordMaxNum reachable; a
        // range of 3 to 5 yields 3, 4 or 5.
        return WordMinNum == WordMaxNum ? WordMinNum : Random.Range(WordMinNum, WordMaxNum + 1);
    }

    /// <summary>
    /// 获取回文概率
    /// </summary>
    public bool[] GetFlashbackProbArray(int InWordNum)
    {
        return CalculateProbArray(FlashbackProb, InWordNum);
    }

    /// <summary>
    /// 获取横向放置的概率
    /// </summary>
    public bool[] GetOrientationProbArray(int InWordNum)
    {
        return CalculateProbArray(OrientationProb, InWordNum);
    }

    /// <summary>
    /// 获取概率
    /// </summary>
    private bool[] CalculateProbArray(int InProb, int InNum)
    {
        bool[] wProbArray = new bool[InNum];
        // InProb is a percentage of InNum. For example, 10 words at 25 give 2.5, which
        // Mathf.RoundToInt rounds to the even value 2.
        int wProbNum = InProb == 0 ? 0 : Mathf.RoundToInt(InNum * InProb * 0.01f);
        // A nonzero percentage too small to reach one word, such as 10 of 4 words (0.4), becomes a
        // coin flip between 0 and 1.
        if (wProbNum == 0 && InProb != 0)
        {
            wProbNum = Random.Range(0, 2);
        }

        // Every entry starts true, and then exactly wProbNum of them are turned false.
        for (int i = 0; i < InNum; ++i)
        {
            wProbArray[i] = true; //默认都是不回文
        }

        if (wProbNum != 0)
        {
            int wSetCount = 0;
            // Indexes that are already false are drawn again, so the loop ends only once wProbNum
            // distinct entries are false. This requires wProbNum to be no larger than InNum.
            while (wSetCount < wProbNum)
            {
                int wIndex = Random.Range(0, InNum);
                if (wProbArray[wIndex])
                {
                    wProbArray[wIndex] = false; //设置为回文
                    ++wSetCount;
                }
            }
        }

        return wProbArray;
    }

    /// <summary>
    /// 获取锁头概率值
    /// </summary>
    public int GetLockProb()
    {
        if (LockMinProb == LockMaxProb)
        {
            return LockMinProb;
        }

        // Uses the same inclusive upper bound as GetWordNum.
        return Random.Range(LockMinProb, LockMaxProb + 1);
    }

    public LevelMapData Clone()
    {
        // ScriptableObjects are created through CreateInstance rather than a constructor.
        LevelMapData wData = CreateInstance<LevelMapData>();
        wData.Theme = Theme;
        wData.WordMinNum = WordMinNum;
        wData.WordMaxNum = WordMaxNum;
        wData.WordMinLen = WordMinLen;
        wData.WordMaxLen = WordMaxLen;
        wData.IsLowFrequency = IsLowFrequency;
        wData.FlashbackProb = FlashbackProb;
        wData.OrientationProb = OrientationProb;
        wData.LockMinProb = LockMinProb;
        wData.LockMaxProb = LockMaxProb;
        wData.FirstStepProb = FirstStepProb;

        // A new array is built so that edits to the clone's Words leave this asset unchanged; a
        // null Words stays null.
        if (Words != null)
        {
            int wCount = Words.Length;
            wData.Words = new string[wCount];
            for (int i = 0; i < wCount; ++i)
            {
                wData.Words[i] = Words[i];
            }
        }

        if (Map != null)
        {
            // Map is deep-copied through MapData.Clone; a null Map stays null.
            wData.Map = Map.Clone();
        }

        return wData;
    }

    public override string ToString()
    {
        string wResult = string.Empty;
        wResult += Theme + "\n";

        if (Words != null)
        {
            int wCount = Words.Length;
            wResult += "[";
            for (int wIndex = 0; wIndex < wCount; ++wIndex)
            {
                wResult += Words[wIndex] + ",";
            }
            wResult += "]\n";
        }

        wResult += "Word Num = [" + WordMinNum + "," + WordMaxNum + "]\n";
        wResult += "Word Len = [" + WordMinLen + "," + WordMaxLen + "]\n";
        wResult += "IsLowFrequency = [" + IsLowFrequency + "]\n";
        wResult += "Flashback Prob = [" + FlashbackProb + "]\n";
        wResult += "Orientation Prob = [" + OrientationProb + "]\n";
        wResult += "Lock Prob = [" + LockMinProb + "," + LockMaxProb + "]\n";
        wResult += "FirstStep Prob = [" + FirstStepProb + "]\n";

        // A null Map adds nothing before the newline, because string concatenation treats null as
        // empty.
        wResult += Map + "\n";
        return wResult;
    }
}
