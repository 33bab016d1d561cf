/* 
 *  Documentation: https://developers.facebook.com/docs/unity/reference/current/FB.LogAppEvent
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using ThirdParty.Debug;
using System;
using Framework.Tools;
using WordTown;
using WordTown.Manager;
using WordTown.Sdk;

namespace ThirdParty.FbAPI
{
    public class FbManager
    {
        private static FbManager instance;

        /// <summary>
        /// Coroutine host for every event send; LogAppEvent starts its coroutines on it, so InitFb
        /// must have been called with a non-null behaviour before any event is logged.
        /// </summary>
        private MonoBehaviour biBehaviour;

        /// <summary>
        /// Created lazily on first access with no lock, so the first caller decides when the
        /// instance exists.
        /// </summary>
        public static FbManager Instance {
            get { return instance ?? (instance = new FbManager()); }
        }

        /// <summary>
        /// Reads the live SDK session rather than the IS_FB_LOGIN value that LoginFb stores, so the
        /// two can differ after the token expires or the app restarts.
        /// </summary>
        public bool IsFbLogin
        {
            get { return FB.IsLoggedIn; }
        }

        /// <summary>
        /// Cached token written by LoginFb; null until a login has succeeded.
        /// </summary>
        public string FbToken
        {
            get
            {
                return DataManager.Instance.GetString(PrefsKey.FB_TOKEN_S, null);
            }
        }

        /// <summary>
        /// Cached user id, written by LoginFb and overwritten by GetFbInfo; null until one of them
        /// succeeds.
        /// </summary>
        public string FbId
        {
            get
            {
                return DataManager.Instance.GetString(PrefsKey.FB_ID_S, null);
            }
        }

        /// <summary>
        /// Gets the SDK ready and reports the outcome through InInitCallback: synchronously with
        /// true when already initialized, otherwise later from the FB.Init completion handler.
        /// </summary>
        public void InitFb(MonoBehaviour biBehaviour, Action<bool> InInitCallback = null)
        {
            // A null behaviour keeps the one stored earlier, which is how Login can re-run init
            // without losing the coroutine host.
            if (biBehaviour != null) {
                this.biBehaviour = biBehaviour;
            }

            if (FB.IsInitialized)
            {
                // ActivateApp runs on every call, including repeat calls after the SDK is already
                // up.
                FB.ActivateApp();
                if (InInitCallback != null) {
                    InInitCallback(true);
                }
            }
            else
            {
                FB.Init(() => {
                    // The completion handler can run without a working SDK, so IsInitialized is
                    // checked again before reporting success.
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp();
                        if (InInitCallback != null) {
                            InInitCallback(true);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Failed to Initialize the Facebook SDK");
                        if (InInitCallback != null) {
                            InInitCallback(false);
                        }
                    }
                }, (isGameShown) => {
                    if (!isGameShown) {
                        UnityEngine.Debug.Log("[FbManager]    Pause the game.");
                    } else {
                        UnityEngine.Debug.Log("[FbManager]    Resume the game.");
                    }
                }, null);
            }
        }

        /// <summary>
        /// Result reaches InLoginCallback as the access token string on success, or null on failed
        /// init or a declined login.
        /// </summary>
        public void Login(Action<string> InLoginCallback)
        {
            if (FB.IsInitialized)
            {
                LoginFb(InLoginCallback);
            }
            else
            {
                // Init is passed a null behaviour, so the host from an earlier InitFb call must
                // already exist for the LogAppEvent below to work.
                InitFb(null, (InInitResult) => {
                    // The login event is sent only on this path and before the init result is
                    // checked, so it fires whether init succeeded or failed, and never when the
                    // SDK was already initialized.
                    LogAppEvent(FbEventName.FB_LOGIN_S);
                    if (InInitResult)
                    {
                        LoginFb(InLoginCallback);
                    }
                    else
                    {
                        InLoginCallback(null);
                    }
                });
            }
        }

        private void LoginFb(Action<string> InLoginCallback)
        {
            var permissions = new List<string>() { "public_profile", "email" };
            FB.LogInWithReadPermissions(permissions, (InLoginResult) => {
                // The login's own result, sent in every UserActiveNew row.
                UPlayerPrefs.SetBool(PrefsKey.IS_FB_LOGIN, FB.IsLoggedIn);
                // Token and id are read from the SDK's current access token only after IsLoggedIn
                // confirms one exists.
                if (FB.IsLoggedIn)
                {
                    var accessToken = AccessToken.CurrentAccessToken.TokenString;
                    var userId = AccessToken.CurrentAccessToken.UserId;
                    DataManager.Instance.SetString(PrefsKey.FB_TOKEN_S, accessToken);
                    DataManager.Instance.SetString(PrefsKey.FB_ID_S, userId);

                    // The registration event is sent before the caller's callback, so it is queued
                    // even if the callback throws.
                    OnCompleteRegistration();
                    
                    Log.Info("Login fb succeed.");
                    MonoSingleton<CALBETECSdkManager>.Instance.LogLogin("facebook", null);
                    InLoginCallback(accessToken);
                }
                else
                {
                    UnityEngine.Debug.Log("User cancelled login");
                    InLoginCallback(null);
                }

                // Raw result is logged after either branch, so cancelled and successful logins
                // both leave this trace.
                Log.Info("Fb login result = " + InLoginResult.RawResult);
            });
        }

        /// <summary>
        /// Fetches id, name and email in one Graph call and caches them in DataManager; the
        /// callback only says whether the request succeeded, and the caller reads the values back
        /// from the stored keys.
        /// </summary>
        public void GetFbInfo(Action<bool> InFbInfoCallback)
        {
            FB.API("/me?fields=id,name,email", HttpMethod.GET, (InGraphResult) => {
                // Success is judged only by an empty Error, not by which fields came back, so a
                // missing email still counts as success.
                if (string.IsNullOrEmpty(InGraphResult.Error))
                {
                    string userId;
                    Utilities.TryGetValue(InGraphResult.ResultDictionary, "id", out userId);
                    string userName;
                    Utilities.TryGetValue(InGraphResult.ResultDictionary, "name", out userName);
                    string userEmail;
                    Utilities.TryGetValue(InGraphResult.ResultDictionary, "email", out userEmail);

                    DataManager.Instance.SetString(PrefsKey.FB_ID_S, userId);
                    DataManager.Instance.SetString(PrefsKey.FB_NAME_S, userName);
                    DataManager.Instance.SetString(PrefsKey.FB_EMAIL_S, userEmail);

                    InFbInfoCallback(true);

                }
                else
                {
                    UnityEngine.Debug.LogError("[FbManager]    Get facebook picture failed." + "\n" + InGraphResult.Error);
                    InFbInfoCallback(false);
                }
			}, null);
        }

        /// <summary>
        /// Builds the Graph path from the requested size, for example 100 by 100 gives
        /// "/me/picture?g&amp;width=100&amp;height=100", and hands back the texture decoded from
        /// the response, or null on error.
        /// </summary>
        public void GetFbPicture(int InWidth, int InHeight, Action<Texture2D> InPictureCallback)
        {
            FB.API("/me/picture?g&width=" + InWidth + "&height=" + InHeight, HttpMethod.GET, (InGraphResult) => {
                if (string.IsNullOrEmpty(InGraphResult.Error))
                {
                    InPictureCallback(InGraphResult.Texture);
                }
                else
                {
                    UnityEngine.Debug.LogError("[FbManager]    Get facebook picture failed." + "\n" + InGraphResult.Error);
                    InPictureCallback(null);
                }
			}, null);
        }



        /// <summary>
        /// Two-argument calls land here; one-argument calls bind to the string-only overload below,
        /// because C# prefers the overload that needs no default parameter.
        /// </summary>
        public void LogAppEvent(string InLogEvent, Dictionary<string, string> InParameters = null)
        {
            // The coroutine runs synchronously up to its first yield, so the native call happens
            // within this call and not a frame later.
            biBehaviour.StartCoroutine(LogAppEventTask(InLogEvent, InParameters));
        }

       private IEnumerator LogAppEventTask(string InLogEvent, Dictionary<string, string> InParameters = null)
        {
            // The native bridge receives the event first; the Unity log line is built afterwards
            // and only mirrors what was sent.
            NativeBridge.Android_LogEventWithParameters(InLogEvent, InParameters);


            var log = InLogEvent;
            if (InParameters != null)
            {
                // Keys are joined in dictionary enumeration order, for example
                // "DailyReward-Show-1-Action-0-Days-3".
                foreach (var key in InParameters.Keys)
                {
                    log += "-" + key + "-" + InParameters[key];
                }
            }
            UnityEngine.Debug.Log("Unity-devlog:" + log);

            yield return null;
        }

        /// <summary>
        /// Parameterless variant; it sends the bare event name and writes no Unity log line.
        /// </summary>
        private IEnumerator LogAppEventTask(string InLogEvent)
        {
            NativeBridge.Android_LogEventWithParameters(InLogEvent);
            yield return null;
        }




        public void LogAppEvent(string InLogEvent)
        {
            biBehaviour.StartCoroutine(LogAppEventTask(InLogEvent));
        }

        /// <summary>
        /// Records a purchase together with a snapshot of player state taken at call time: level,
        /// the scene the purchase came from, and remaining hint, shuffle and coin-bag counts.
        /// </summary>
        public void UserPayment(float InPrice, string productID, int InItemId)
        {
            LogAppEvent("UserPayment",
                new Dictionary<string, string>() {
                    { "fb_level",       DataManager.Player.PlayLevel.ToString() },
                    { "From"        ,   GameManager.Instance.CurScene == GameScene.Game ? "Items" : "Shop"     },
                    { "UserType" ,  UserType.instance.PlayerTag  },
                    { "LeftHints" ,  DataManager.Player.GetPropCount((int)PropEnum.Hint).ToString()  },
                    { "LeftShuffle" ,  DataManager.Player.GetPropCount((int)PropEnum.Shuffle).ToString()  },
                    { "LeftCoins" ,  DataManager.Player.GetPropCount((int)PropEnum.CoinBag).ToString()  },


                    { "ProductID"  ,  productID  },
                    { "PayNum" ,    InPrice.ToString()},
                    { "ShopItemId", InItemId.ToString() },
                }
            );
        }

        /// <summary>
        /// InDays is already a string, so its ToString only returns it unchanged.
        /// </summary>
        public void DailyReward(int InShow, int InAction, string InDays)
        {

            LogAppEvent("DailyReward",
       new Dictionary<string, string>()
       {
                    { "Show",       InShow.ToString()     },
                    { "Action",   InAction.ToString()     },
                     { "Days",   InDays.ToString()     }

       }
   );
        }

        /// <summary>
        /// Sends error details under an event named "onlinecollect", with the error line as "info"
        /// and the error type as "name".
        /// </summary>
        public void Exception(string InErrorLine,string InErrorType)
        {

            LogAppEvent("onlinecollect",
                             new Dictionary<string, string>()
                             {
                    { "info",       InErrorLine     },
                    { "name",   InErrorType     }

                             }
                         );
        }





        /// <summary>
        /// Sends the rewarded-video event; videoType 0 to 3 selects which of the AdsPop, AdsBtn and
        /// ShowSuccess flags is "1", and any other value adds none of them.
        /// </summary>
        public void RewardVideo(int videoType)
        {

            // While the First_AD_Video flag is set, each call overwrites the stored first-video
            // level with the current level, so the value sent is the level of the latest call in
            // that state.
            if (DataManager.Instance.GetBool(PrefsKey.First_AD_Video, false))
            {
                DataManager.Instance.SetInt(PrefsKey.First_AD_Video_Level, DataManager.Player.PlayLevel);
            }

            var parameters = new Dictionary<string, string>()
                                    {
                    { "fb_level",       DataManager.Player.PlayLevel.ToString()     },
                    { FbEventParameterName.UserType,   UserType.instance.PlayerTag     },
                     {FbEventParameterName.User_FirstVideoLevel,         DataManager.Instance.GetInt(PrefsKey.First_AD_Video_Level,0).ToString()},
                     {FbEventParameterName.Video_Type,  videoType.ToString() }

                                    };

            switch (videoType)
            {
                case 0:
                    parameters.Add("AdsPop", "1");
                    parameters.Add("AdsBtn", "0");
                    parameters.Add("ShowSuccess", "0");
                    break;
                case 1:
                    parameters.Add("AdsPop", "0");
                    parameters.Add("AdsBtn", "1");
                    parameters.Add("ShowSuccess", "0");
                    break;
                case 2:
                    parameters.Add("AdsPop", "0");
                    parameters.Add("AdsBtn", "1");
                    parameters.Add("ShowSuccess", "0");
                    break;
                case 3:
                    parameters.Add("AdsPop", "0");
                    parameters.Add("AdsBtn", "0");
                    parameters.Add("ShowSuccess", "1");
                    break;
            }
            // For a completed show the interval is the current level minus the level stored at the
            // previous completed show; for example level 12 after 7 sends "5", and the first time
            // it sends the level itself because the stored default is 0.
            if (videoType == 3)
            {
                parameters.Add(FbEventParameterName.Video_Interval, (DataManager.Player.PlayLevel - DataManager.Instance.GetInt(PrefsKey.Video_Interval, 0)).ToString());
                // Stored after the interval is computed, so the next completed show measures from
                // this level.
                DataManager.Instance.SetInt(PrefsKey.Video_Interval, DataManager.Player.PlayLevel);
            }

            LogAppEvent(FbEventName.FB_REWARD_VIDEO_S,
                parameters
            );
        }

        public void Interstitial()
        {
            LogAppEvent(FbEventName.FB_INTERSTITIAL_S,
                new Dictionary<string, string>() {
                    { "fb_level",   DataManager.Player.PlayLevel.ToString() },
                    { FbEventParameterName.UserType ,  UserType.instance.PlayerTag  }
                }
            );
        }



        public void OnGetProp(int InItemId, int InCount, string InFrom)
        {
            LogAppEvent(FbEventName.FB_GET_PROP_S,
                new Dictionary<string, string>() {
                    { FbEventParameterName.Item_Name_s,           InItemId.ToString()                 },
                    { FbEventParameterName.Player_Level_s,         DataManager.Player.PlayLevel.ToString() },
                    {FbEventParameterName.Item_Prop_From,        InFrom },
                    { FbEventParameterName.PROP_COUNT_S,      InCount.ToString() }
                }
            );
        }

        public void OnUseProp(int InItemId, int InCount)
        {
            LogAppEvent(FbEventName.FB_USE_PROP_S,
                new Dictionary<string, string>() {
                    { FbEventParameterName.Item_Name_s,           InItemId.ToString()                 },
                    { FbEventParameterName.Player_Level_s,         DataManager.Player.PlayLevel.ToString() },
                    { FbEventParameterName.PROP_COUNT_S,      InCount.ToString() }
                }
            );
        }

        /// <summary>
        /// Goes straight to the Facebook SDK, bypassing the native bridge and the coroutine host,
        /// so it works even when InitFb was never given a behaviour.
        /// </summary>
        public void LogPurchase(float InLogPurchase, string InCurrency = null, Dictionary<string, object> InParameters = null)
        {
            FB.LogPurchase(InLogPurchase, InCurrency, InParameters);
        }

        public void OnCompleteTutorial()
        {
            LogAppEvent("fb_mobile_tutorial_completion");
        }

        public void OnCompleteRegistration()
        {
            LogAppEvent("fb_mobile_complete_registration", new Dictionary<string, string>() { { "fb_registration_method", "Facebook" } });
        }

        public void OnCompleteLevel(int InRightWords,int InWrongWords,int hintCount,int shuffCount)
        {
            LogAppEvent("AchievedLevel",
                new Dictionary<string, string>() {
                    { "fb_level",       DataManager.Player.PlayLevel.ToString() },

                    { FbEventParameterName.INSTALL_TIME_S, DataManager.Instance.GetString(PrefsKey.INSTALL_APK_TIME_S,null) },
                    { "HintsNum",       hintCount.ToString() },
                    { "ShuffleNum",     shuffCount.ToString() },
                    { FbEventParameterName.SLIDE_RIGHT_WORDS_S,InRightWords.ToString() },
                    { FbEventParameterName.SLIDE_WRONG_WORDS_S,InWrongWords.ToString() }
                }
            );
            Log.Info(" <color=red>OnCompleteLevel </color>");
        }



        /// <summary>
        /// Each parameter counts one tutorial step, and the event reduces them to flags: a key is
        /// "0" when any of its counters is positive and "1" when all are zero.
        /// </summary>
        public void PutGuide(int InFirWord1 = 0,
            int InFirWord2 = 0,
            int InFirFin = 0,
            int InSecFin = 0,
            int InThiGot = 0,
            int InThiOk = 0,
            int InThiFin = 0,
            int InForFin = 0,
            int InFifGot = 0,
            int InFifFin = 0,
            int InNinWord1=0,
            int InNinWord2=0,
            int InNinFin=0)
        {
            Dictionary<string, string> par = new Dictionary<string, string>();

            // For example InFirWord1 = 1 makes FirstWord "0", and leaving every default at 0 makes
            // all four flags "1".
            par["FirstWord"] = (InFirWord1 + InNinWord1 > 0 ? "0" : "1");
            par["SecondWord"] = (InFirWord2 + InNinWord2 > 0 ? "0" : "1");
            // Uses CurrentLevel where most other events use PlayLevel.
            par[FbEventParameterName.Player_Level_s] = DataManager.Player.CurrentLevel.ToString();
            par["LevelFinished"] = InFirFin + InSecFin + InThiFin + InForFin + InFifFin + InNinFin > 0 ? "0" : "1";
            par["ClickGotIt"] = InThiGot + InThiOk > 0 ? "0" : "1";


            LogAppEvent("CompleteTutorial", par);
            Log.Info(" <color=red>ItemConsumed </color>");
        }

        public void SpentCredits()
        {
            LogAppEvent("fb_mobile_spent_credits");
        }

        /// <summary>
        /// Sends a rating event whose maximum value is fixed at 5 and whose content type is fixed
        /// at "google play", whatever rating the player gave.
        /// </summary>
        public void Rated()
        {
            LogAppEvent("fb_mobile_rate", new Dictionary<string, string>() {
                    { "fb_level",               DataManager.Player.CurrentLevel.ToString() },
                    { "fb_max_rating_value",    "5" },
                    { "fb_content_type",        "google play" }
                }
            );
        }

    }


}
