/*
 * Holds the game's shared constants and tunables in one static class: screen and grid sizes,
 * chapter grouping, prop ids and tween timings. The const members are compiled into any code that
 * reads them. The static non-readonly fields, such as the animation timings, can be reassigned
 * while the game runs.
 */
using UnityEngine;

namespace WordTown
{
    /// 游戏配置数据
    public static class ConfigData
    {
        //------------- 字符 ------------
        public const string TIME_TYPE_S = "yyyy-MM-dd HH:mm:ss";

		//游戏开始地图id，因为最小id关卡数量不足所以需要调节
		public const int CHAPTERS_OPEN_TO_PLAYERS = 20;
		/// <summary>
		/// With 10 levels per chapter and 5 chapters per group, one group spans 5 × 10 = 50 levels.
		/// </summary>
		public const int LEVEL_COUNT_PER_CHAPTER = 10;//一章的关卡数
        public const int CHAPTER_COUNT_PER_GROUP = 5;//一组的章节数

        //头像
        public const int FB_AVATAR_WIDTH_I = 128;
        public const int FB_AVATAR_HEIGHT_I = 128;

        //------------ 尺寸 -----------
        public const int ORIGINAL_SCREEN_HEIGHT_I = 1280;
        /// <summary>
        /// Together with the height above, this gives a 720 × 1280 portrait reference resolution
        /// with a 9:16 aspect ratio.
        /// </summary>
        public const int ORIGINAL_SCREEN_WIDTH_I = 720;
        public const int ORIGINAL_CELL_WIDTH_I = 98;
        public const int ORIGINAL_CELL_HEIGHT_I = 92;
        /// <summary>
        /// The default cell count of 7 sits inside the 5 to 9 range set by the two constants below.
        /// </summary>
        public const int ORIGINAL_CELL_COUNT_I = 7;
        public const int ORIGINAL_CELL_MIN_COUNT_I = 5;                         // 每地图最小格子数量
        public const int ORIGINAL_CELL_MAX_COUNT_I = 9;                         // 每地图最大格子数量
        /// <summary>
        /// Rows allow up to 12 cells and columns up to 9, so a full grid holds at most 12 × 9 = 108
        /// cells.
        /// </summary>
        public const int MAX_ROW_CELL_COUNT_I = 12;                             // 最大行格子数量
        public const int MAX_COLUMN_CELL_COUNT_I = 9;                           // 最大列格子数量
        public const int MAX_CHAPTER = 100;

        /// <summary>
        /// These are prop ids. ADManager.HaveRemoveAdsProp counts REMOVE_AD_ID in the player's
        /// props, and any count above zero turns interstitials off.
        /// </summary>
        public const int GOLD_ID = 10010;
        public const int HINT_ID = 10002;
        public const int SHUFFLE_ID = 10003;
        public const int REMOVE_AD_ID = 10024;

        /// <summary>
        /// Used as a factor, it scales a percent-style value to a fraction; for example, 25 × 0.01
        /// = 0.25.
        /// </summary>
        public const float PROB_DENOMINATOR_F = 0.01f;			//概率分母
        
        //隐私政策
        public const string PRIVACY_POLICY_URL_S = "https://policies.example/privacy-policy";
        
        //服务条款
        public const string TERMS_OF_SERVICE_URL_S = "https://policies.example/terms-of-service";

		//表格里面的中心点位置为左下角；方便计算偏移
		public static readonly Vector3 CELL_LOCAL_POSITION = new Vector3 (64f, 64f);
		//章节图标缩放比例
		public static readonly Vector3 CHAPTER_ICON_SCALE = new Vector3(0.62f, 0.62f, 0.62f);

        //---------------- 动画相关参数 ---------------
        public static float ANIM_TIME_F = 1f;
        /// <summary>
        /// The ease type comes from DOTween; InOutElastic overshoots at both ends of a tween.
        /// </summary>
        public static DG.Tweening.Ease ANIM_EASE = DG.Tweening.Ease.InOutElastic;       // 初始动画插值类型
        /// <summary>
        /// These per-step delays of 0.02 seconds are plain static fields, unlike the const members,
        /// so they can be changed at runtime.
        /// </summary>
        public static float COLUMN_TIME_F = 0.02f;              // 每列动画间隔
        public static float ROW_TIME_F = 0.02f;                 // 每行动画间隔

        public static float EASE_AMPLITUDE_F = 0.2f;			// 动画缓动震幅
        public static float EASE_PERIOD_F = 1.1f;            	// 动画缓动时间

        public static float START_ANIM_TIME_F = 1.8f;        	// 开始动画播放时间
        public static float SHAKE_TIME_F = 5f;				// 震动时间
        public static Vector3 SHAKE_STRENGTH = new Vector3(0f, 0f, 22f);			// 震动强度
        public static float SHUFFLE_WAIT_TIME_F = 0.6f;        // 打乱时等待时间
        public static float JUMP_TIME_F = 0.45f;				// 最后跳的动画时间
        /// <summary>
        /// The jump range is symmetric on X, from −180 to 180, while on Y it only goes from 0 up to
        /// 20.
        /// </summary>
        public static float JUMP_MIN_X_F = -180f;				// 跳动X轴最小范围
        public static float JUMP_MAX_X_F = 180f;				// 跳动X轴最大范围
        public static float JUMP_MIN_Y_F = 0f;				// 跳动Y轴最小范围
        public static float JUMP_MAX_Y_F = 20f;				// 跳动Y轴最大范围
        public static float JUMP_POWER_F = 240f;				// 跳动高度
        public static float DOWN_TIME_F = 0.35f;				// 跳动后掉落时间

        /// <summary>
        /// Both shuffle delays below are 0, unlike the 0.02-second column and row delays above.
        /// </summary>
        public static Vector3 SHUFFLE_ROTATE = new Vector3(0f, 0f, 70f);			// 打乱旋转角度 
        public static float SHUFFLE_COLUMN_TIME_F = 0f;		// 打乱列间隔时间
        public static float SHUFFLE_ROW_TIME_F = 0f;			// 打乱行间隔时间
    }
}
