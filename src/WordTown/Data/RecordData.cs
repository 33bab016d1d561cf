/*
 * Snapshots the player's prop counts, gold, extra word count and discount prop counts from
 * DataManager.Player so two snapshots can be compared. Init fills the fields, and
 * GetDifferenceValue subtracts another snapshot field by field.
 */
using WordTown.Manager;

namespace WordTown.Data
{
    public class RecordData
    {
        /// <summary>
        /// 字母兑换
        /// </summary>
        public int AbExchange;

        /// <summary>
        /// 提示
        /// </summary>
        public int Hint;

        /// <summary>
        /// 换词
        /// </summary>
        public int PromptTopic;

        /// <summary>
        /// 洗牌
        /// </summary>
        public int Shuffle;

        /// <summary>
        /// 金币
        /// </summary>
        public int Gold;

        /// <summary>
        /// 额外单词
        /// </summary>
        public int ExtraWord;

        #region 打折道具
        /// <summary>
        /// Each discount field is filled from its own discount prop type in Init.
        /// </summary>
        public int AbExchangeDiscount;

        public int SlotMachineDiscount;

        public int HintDiscount;

        public int PromptTopicDiscount;

        public int ShuffleDiscount;
        #endregion

        public RecordData()
        {

        }

        public void Init()
        {
            // Every field reads from DataManager.Player, so Player must be available when Init
            // runs; the pairing is fixed here, with PromptTopic read from ROLLER and
            // SlotMachineDiscount from ROLLER_DISCOUNT.
            this.AbExchange = DataManager.Player.GetPropCount(WordTown.Type.EPropType.CHANGE);
            this.Hint = DataManager.Player.GetPropCount(WordTown.Type.EPropType.PROMT);
            this.Shuffle = DataManager.Player.GetPropCount(WordTown.Type.EPropType.SHUFFLE);
            this.PromptTopic = DataManager.Player.GetPropCount(WordTown.Type.EPropType.ROLLER);
            this.Gold = DataManager.Player.GetPropCount(WordTown.Type.EPropType.GOLD);
            this.ExtraWord = DataManager.Player.ExtraWordCount;
            this.AbExchangeDiscount = DataManager.Player.GetPropCount(WordTown.Type.EPropType.CHANGE_DISCOUNT);
            this.SlotMachineDiscount = DataManager.Player.GetPropCount(WordTown.Type.EPropType.ROLLER_DISCOUNT);
            this.HintDiscount = DataManager.Player.GetPropCount(WordTown.Type.EPropType.PROMT_DISCOUNT);
            this.ShuffleDiscount = DataManager.Player.GetPropCount(WordTown.Type.EPropType.SHUFFLE_DISCOUNT);
            this.PromptTopicDiscount = DataManager.Player.GetPropCount(WordTown.Type.EPropType.PROMPT_TOPIC_DISCOUNT);
        }

        /// <summary>
        /// 返回与传入数据的差值
        /// </summary>
        /// <param name="InRecordData"></param>
        /// <returns></returns>
        public RecordData GetDifferenceValue(RecordData InRecordData)
        {
            // Subtracts in place and returns this same instance, so afterwards the receiver holds
            // only the differences and its own counts are gone. With Gold 500 here and 300 in
            // InRecordData, Gold becomes 200.
            AbExchange -= InRecordData.AbExchange;
            Hint -= InRecordData.Hint;
            Shuffle -= InRecordData.Shuffle;
            PromptTopic -= InRecordData.PromptTopic;
            Gold -= InRecordData.Gold;
            ExtraWord -= InRecordData.ExtraWord;

            // A negative difference means this snapshot holds less of that discount prop than
            // InRecordData.
            AbExchangeDiscount -= InRecordData.AbExchangeDiscount;
            SlotMachineDiscount -= InRecordData.SlotMachineDiscount;
            HintDiscount -= InRecordData.HintDiscount;
            ShuffleDiscount -= InRecordData.ShuffleDiscount;
            PromptTopicDiscount -= InRecordData.PromptTopicDiscount;

            return this;
        }
    }
}
