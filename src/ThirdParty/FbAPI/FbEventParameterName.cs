/*
 * Holds string constants that name event parameters, grouped in one static class so callers use a
 * named constant instead of retyping the text. Because they are const fields, each value is copied
 * into calling code at compile time, so a changed value reaches other assemblies only after they
 * are recompiled.
 */
using UnityEngine;

namespace ThirdParty.FbAPI
{
    public static class FbEventParameterName
    {
        public const string INSTALL_TIME_S = "InstallAppTime";
        public const string HINT_COUNT_S = "HintCount";
        public const string SHUFFLE_COUNT_S = "ShuffleCount";
        public const string Player_Level_s = "Levels";
        public const string Player_Type_s = "UserType";
        public const string Player_Endurance_s = "Endurance";
        public const string Player_LeftHints_s = "LeftHints";
        public const string Player_LeftShuffle_s = "LeftShuffle";
        public const string Player_LeftCoins_s = "LeftCoins";
        public const string COIN_COUNT_S = "CoinCount";
        public const string PURCH_PRODUCTID = "ProductID";
        public const string PURCH_PRODUCTUSPRICE = "PayNum";
        public const string SLIDE_RIGHT_WORDS_S = "SlideRightWords";
        public const string SLIDE_WRONG_WORDS_S = "SlideWrongWords";
        public const string PROP_ID_S = "PropId";
        public const string Item_Prop_From = "From";
        public const string Item_Name_s = "Name";
        public const string PROP_COUNT_S = "PropCount";
        public const string PAY_FROM_S = "PayFrom";
        /// <summary>
        /// Same text as Player_Type_s, so both constants give the identical key "UserType" and
        /// either one can be used.
        /// </summary>
        public const string UserType = "UserType";
        public const string User_FirstVideoLevel = "FirstVideoLevel";
        public const string SHOP_ITEM_ID_S = "ShopItemId";
        public const string Video_Type = "Video_Type";
        /// <summary>
        /// Same text as PrefsKey.Video_Interval, so one string serves under both classes.
        /// </summary>
        public const string Video_Interval = "Video_Interval";
    }
}
