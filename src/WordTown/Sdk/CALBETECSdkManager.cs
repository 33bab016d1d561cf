using Framework.Tools;
using System.Collections.Generic;
using UnityEngine;
namespace WordTown.Sdk
{
    /// <summary>
    /// Unity-side wrapper around the CALBETECSdk singleton. It starts the SDK with the Android settings
    /// and forwards login, sign-up, purchase, tutorial and custom events to it.
    /// </summary>
    public class CALBETECSdkManager : MonoSingleton<CALBETECSdkManager>
    {
        //游戏ID
        string android_appId = "YOUR_APP_ID";
        //游戏key
        string android_appKey = "YOUR_APP_KEY";
        //签名方式
        string android_signWay = "avst";


        public void LogLogin(string loginChannel, System.Collections.Generic.Dictionary<string, string> customParams)
        {
            // Call only after Init. Unlike the Unity callbacks below, this does not check
            // getInstance for null.
            CALBETECSdk.getInstance().logEventLogin(loginChannel, customParams);
        }



        public void LogRegist(string registChannel, System.Collections.Generic.Dictionary<string, string> customParams)
        {
            CALBETECSdk.getInstance().logEventRegist(registChannel, customParams);
        }

        /// <summary>
        /// 记录充值事件
        /// 在支付成功的时候上报支付事件
        /// </summary>
        /// <param name="channel">充值渠道，字符串，【长度JSON个数】</param>
        /// <param name="itemid">商品id，字符串，【长度JSON个数】</param>
        /// <param name="itemName">商品名,字符串，【长度JSON个数】</param>
        /// <param name="usdPrice">充值金额USD，整型</param>
        /// <param name="price">充值货币的金额，整型</param>
        /// <param name="currency">充值物品的货币符号，字符串，【长度JSON个数】</param>
        /// <param name="customParams">扩展参数</param>
        public void LogPurchase(string channel, string itemid, string itemName, int usdPrice, int price, string currency, Dictionary<string, string> customParams)
        {
            CALBETECSdk.getInstance().logEventPurchase(channel, itemid, itemName, usdPrice, price, currency, customParams);
        }

        /// <summary>
        /// 上报教程TutorialCompleted事件
        /// 玩家完成一个新手引导记录
        /// </summary>
        /// <param name="customParams">扩展属性</param>
        /// <param name="isSuccess">成功或失败，bool类型</param>
        public void LogTutorial(Dictionary<string, string> customParams, bool isSuccess = true)
        {
            // The SDK takes the success flag first. Here it comes last so that it can default to
            // true.
            CALBETECSdk.getInstance().logEventCompletedTutorial(isSuccess, customParams);
        }

        /// <summary>
        /// 打点自定义事件，例如打点玩家获取游戏内货币（金币），开启玩法，购买道具等
        /// </summary>
        /// <param name="eventName">自定义事件名</param>
        /// <param name="eventId">自定义事件对应的事件ID</param>
        /// <param name="customParams">打点数据，需要key和value，都为string</param>
        public void LogCustom(string eventName, string eventId, Dictionary<string, string> customParams)
        {
            CALBETECSdk.getInstance().logCustomEvent(eventName, eventId, customParams);
        }
        public void Init()
        {

            // Uses the three Android fields above.
            CALBETECSdk.init(android_appId, android_appKey, android_signWay);
        }
        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity calls this on its own schedule, whether or not Init has run. While getInstance
            // returns null, the pause change is dropped.
            if (CALBETECSdk.getInstance() == null)
            {
                return;
            }
            CALBETECSdk.getInstance().OnFTApplicationPause(pauseStatus);
        }

        private void Start()
        {
            // Start forwards OnFTStart only if an instance already exists at that point. It is not
            // forwarded again later.
            if (CALBETECSdk.getInstance() == null)
            {
                return;
            }
            CALBETECSdk.getInstance().OnFTStart();
        }
    }

}
