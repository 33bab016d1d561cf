/*
 * Collects the string keys the game uses for saved preferences, each exposed as a const so every
 * caller refers to the same text. Every value in the class differs from all the others, so no two
 * constants share a key, and any new entry must keep that true. Since the values are compiled into
 * their callers, editing one changes which key those callers read or write once rebuilt. The
 * constant names follow no single pattern (some end in _S, some do not, some mix case), while the
 * values are mostly camel-case words.
 */
namespace WordTown
{
    public static class PrefsKey
    {
        public const string INSTALL_APK_TIME_S = "InstallApkTime";
        public const string IS_FIRST_PLAY_S = "IsFirstPlay";
        public const string IS_DOWNLOAD_BG_IMG_S = "IsDownloadBgImg";
        public const string FB_ID_S = "FbId";
        public const string FB_TOKEN_S = "FbToken";
        public const string FB_NAME_S = "FbName";
        public const string FB_EMAIL_S = "FbEmail";
        public const string IS_FB_REWARD_S = "IsFbReward";
        public const string GUIDE_SWIPE_FORWARD_S = "GuideSwipeForward";
        public const string GUIDE_HINT_S = "GuideHint";
        public const string GUIDE_SHUFFLE_S = "GuideShuffle";
        public const string GUIDE_SWIPE_REVERSE_S = "GuideSwipeReverse";
        public const string GUIDE_DAILY_REWARD_S = "GuideDailyReward";
        public const string GUIDE_RATE = "GuideRate";
        public const string GUIDE_EXTRA_S = "GuideExtra";
        public const string GUIDE_REWARD_GOLD_S = "GuideRewardGold";
        public const string GUIDE_GOLD_NOT_ENOUGH_S = "GuideGoldNotEnough";
        public const string GUIDE_SWAP_WORD_HELP_S = "GuideSwapWordHelp";
        /// <summary>
        /// The only value here that ends in an underscore; any key formed by appending text to it
        /// starts with this prefix.
        /// </summary>
        public const string CHAPTER_REWARD_S = "ChapterReward_";
        public const string WORD_LOCAL_MAP_DATA = "WordLocalMapData";
        public const string WORD_LOCAL_LEVEL_DATA = "WordLocalLevelData";
        public const string TOTAL_DAILY_REWARD_TIME_S = "TotalDailyRewardTime";
        public const string CONTINUE_DAILY_REWARD_TIME_S = "ContinueDailyRewardTime";
        public const string LEVEL_START_TIME_S = "LevelStartTime";
        public const string LEVEL_START_GOLD_S = "LevelStartGold";
        public const string SHOP_OPEN_POS_S = "ShopOpenPos";
        public const string TP_VIDEO_TIME_S = "TpVideo";
        public const string IT_VIDEO_TIME_S = "ItVideo";
        public const string CURRENT_DAY_S = "CurrentDay";
        public const string IS_PAY_USER_S = "IsPayUser";
        public const string PLAY_TIME_S = "PlayTime";
        public const string PAY_LEVEL_S = "PayLevel";
        public const string PAY_TIME_S = "PayTime";
        public const string DAILY_REWARD_S = "DailyRewardCount";
        public const string DAILY_REWARD_TIME_S = "DailyRewardTime";
        public const string LOGIN_DAY_S = "LoginDay";
        public const string LAST_LOGIN_S = "LastLogin";
        public const string IS_DEVICE_INFO_LOAD_S = "IsDeviceInfoLoad";
        public const string SCREEN_SIZE_S = "ScreenSize";
        public const string APP_VERSION_S = "AppVersion";
        public const string DEVICE_BRAND_S = "DeviceBrand";
        public const string DEVICE_MODEL_S = "DeviceModel";
        public const string BUILD_LEVEL_S = "BuildLevel";
        public const string BUILD_VERSION_S = "BuildVersion";
        public const string USER_COUNTRY_S = "UserCountry";
        public const string USER_LANGUAGE_S = "UserLanguage";
        /// <summary>
        /// Unlike most neighbours the value uses an underscore and capitals, "User_ID", so it does
        /// not match the constant name's camel-case form.
        /// </summary>
        public const string USER_ID_S = "User_ID";
        public const string First_AD_Video = "FirstAdVideo";
        public const string First_AD_Video_Level = "FirstAdVideoLevel";
        /// <summary>
        /// Same text as FbEventParameterName.Video_Interval; from here down to Tag_PlayerBehaiver
        /// each value repeats its constant name exactly.
        /// </summary>
        public const string Video_Interval = "Video_Interval";
        /// <summary>
        /// The Tag_ entries share the "Tag_" prefix in their values as well as their names, keeping
        /// them grouped apart from the other keys.
        /// </summary>
        public const string Tag_HasTag = "Tag_HasTag";
        public const string Tag_Channel = "Tag_Channel";
        public const string Tag_PlayerTag = "Tag_PlayerTag";
        public const string Tag_ChannelGroupID = "Tag_ChannelGroupID";
        public const string Tag_HasReceiveAFInfo = "Tag_HasReceiveAFInfo";
        public const string Tag_ByAppsflyer = "Tag_ByAppsflyer";
        public const string Tag_PlayerBuyItems = "Tag_PlayerBuyItems";
        public const string Tag_PlayerBehaiver = "Tag_PlayerBehaiver";
        public const string PlayerReward = "PlayerReward";
        public const string IS_FB_LOGIN = "IsFbLogin";
    }

}
