/*
 * Event name strings for Facebook: login, item consumed, item received, payment, rewarded video
 * and interstitial. Because they are const, callers compile the values in, so changing one means
 * rebuilding those callers.
 */
using Facebook.Unity;

namespace ThirdParty.FbAPI
{
    public static class FbEventName
    {
        public const string FB_LOGIN_S = "FbLogin";
        public const string FB_USE_PROP_S = "ItemConsumed";
        public const string FB_GET_PROP_S = "ItemReceived";
        public const string FB_PAYMENT_S = "UserPayment";
        public const string FB_REWARD_VIDEO_S = "RewardVideo";
        public const string FB_INTERSTITIAL_S = "FbInterstitial";
    }
}
