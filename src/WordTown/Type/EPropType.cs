/*
 * Names the prop ids as int constants so they can go wherever an int id is expected; the hint,
 * shuffle and gold ids come from ConfigData, and the rest are literals.
 */
namespace WordTown.Type
{
    /// <summary>
    /// Prop ids (PropConfig ids), passed straight to PlayerData.GetPropCount.
    /// </summary>
    public static class EPropType
    {
        public const int PROMT = ConfigData.HINT_ID;
        public const int SHUFFLE = ConfigData.SHUFFLE_ID;
        public const int CHANGE = 10004;
        public const int ROLLER = 10005;
        public const int CHANGE_DISCOUNT = 10006;
        public const int ROLLER_DISCOUNT = 10007;
        public const int PROMT_DISCOUNT = 10008;
        public const int SHUFFLE_DISCOUNT = 10009;
        public const int GOLD = ConfigData.GOLD_ID;
        public const int PROMPT_TOPIC_DISCOUNT = 10011;
    }
}
