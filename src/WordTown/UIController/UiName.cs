/*
 * Gives each interface screen a fixed string identifier as a compile-time constant, so callers
 * share one spelling instead of retyping it. Every value in the class is distinct, so no two
 * constants point at the same screen name. Renaming a value only affects callers once they are
 * recompiled.
 */
namespace WordTown.UIController
{ 
    /// <summary>
    ///  UI prefab 名称
    /// </summary>
    public static class UiName
    {
        public const string UI_Spin_S = "Spin";
        public const string UI_SET_S = "Set";
        public const string UI_SHOP_S = "Shop";
        public const string UI_OUT_OF_WORD_S = "OutOfWord";
        /// <summary>
        /// The four numbered guide steps differ only in their trailing digit, 1 through 4.
        /// </summary>
        public const string UI_GUIDE_STEP_1_S = "GuideStep1";
        public const string UI_GUIDE_STEP_2_S = "GuideStep2";
        public const string UI_GUIDE_STEP_3_S = "GuideStep3";
        public const string UI_GUIDE_STEP_4_S = "GuideStep4";
        public const string UI_GUIDE_COMMON_S = "GuideCommon";
        public const string UI_GUIDE_WORD_HINT_S = "GuideWordHint";
        public const string UI_SWAP_GUIDE_S = "SwapGuide";
        public const string UI_RATE_S = "Rate";
        public const string UI_WATCH_ADS_S = "WatchAds";
        public const string UI_GAME_REWARD_S = "GameReward";
        public const string UI_EXTRA_WORD_S = "ExtraWord";
        public const string UI_SLOT_MACHINE_S = "SlotMachine";
        public const string UI_BUY_SLOT_MACHINE_S = "BuySlotMachine";
        public const string UI_ACHIEVEMENT_S = "Achievement";
        public const string UI_HowToPlay_S = "HowToPlay";
        public const string UI_DailyReward = "DailyReward";
        public const string UI_NewSet_S = "NewSet";
        /// <summary>
        /// The only value here that begins with "UI", and the constant name drops the _S suffix
        /// most others carry.
        /// </summary>
        public const string UI_GiftNotify = "UIGiftNotify";
    }

}
