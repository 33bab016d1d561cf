/*
 * Packs a level's extra words into one string property joined by '|'; AddExtraWord appends to it
 * and GetExtraWordList splits it back into a list.
 */
using Framework.Reflection.Sync;
using System.Collections.Generic;

namespace WordTown.Data
{
    /// <summary>
    /// 每个关卡所产生的本地数据
    /// 包括：
    /// 额外单词收集数量、得到的奖励金币数量
    /// </summary>
    public class LevelLocalData : SyncBase
    {
        [Sync(0)]
        public int Level { get; private set; }

        [Sync(1)]
        public string ExtraWord { get; private set; }

        [Sync(2)]
        public int RewardGold { get; private set; }

        public LevelLocalData()
        {

        }

        public LevelLocalData(int InLevel, int InRewardGold)
        {
            this.Level = InLevel;
            this.ExtraWord = string.Empty;
            this.RewardGold = InRewardGold;
        }

        /// <summary>
        /// 获取额外单词数组
        /// </summary>
        /// <returns></returns>
        public List<string> GetExtraWordList()
        {
            // A null or empty ExtraWord yields an empty list, while a stored value such as
            // "cat|dog" yields two entries; 50 is only the starting capacity.
            List<string> lWordList = new List<string>(50);
            if (!string.IsNullOrEmpty(ExtraWord))
            {
                lWordList.AddRange(ExtraWord.Split('|'));
            }
            return lWordList;
        }

        /// <summary>
        /// 添加额外单词
        /// </summary>
        /// <param name="InExtraWord"></param>
        /// <returns></returns>
        public string AddExtraWord(string InExtraWord)
        {
            // The first word is stored bare so no leading separator appears: adding "cat" then
            // "dog" gives "cat|dog". A word that itself contains '|' comes back as separate
            // entries when split.
            if (string.IsNullOrEmpty(this.ExtraWord))
            {
                this.ExtraWord = InExtraWord;
            }
            else
            {
                this.ExtraWord = this.ExtraWord + "|" + InExtraWord;
            }
            return this.ExtraWord;
        }
    }
}
