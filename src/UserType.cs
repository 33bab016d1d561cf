using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using WordTown;
using WordTown.Manager;

/// <summary>
/// The player's analytics tag (install group, channel and payer state) and behaviour counters,
/// kept in the game's prefs under PrefsKey's Tag_* keys.
/// </summary>
public class UserType
{
    public enum ActionType
    {
        Store_Open,
    }

    public class PlayerBehaviour
    {
        public string LastPayTime;
        /// <summary>
        /// Days with a launch before today's; 0 on the install day.
        /// </summary>
        public int playerLoginDays;
        public int payTimes;
        public string lastLoginDay;
        public Dictionary<string, int> actions = new Dictionary<string, int>();

        /// <summary>
        /// Counts a payment and tags the player again.
        /// </summary>
        public void UserPay()
        {
            payTimes++;
            LastPayTime = DateTime.Now.ToString(ConfigData.TIME_TYPE_S);
            instance.SaveBehaviour();
            instance.TaggingPlayer();
        }
    }

    private static UserType mInstance;

    public static UserType instance
    {
        get { return mInstance ?? (mInstance = new UserType()); }
    }

    public PlayerBehaviour playerBehaviour { get; private set; }

    public string PlayerTag { get; private set; }

    private UserType()
    {
        playerBehaviour = new PlayerBehaviour();
    }

    public bool Tag_HasReceiveAFInfo
    {
        get { return DataManager.Instance.GetBool(PrefsKey.Tag_HasReceiveAFInfo); }
        set { DataManager.Instance.SetBool(PrefsKey.Tag_HasReceiveAFInfo, value); }
    }

    public string Tag_Channel
    {
        get { return DataManager.Instance.GetString(PrefsKey.Tag_Channel, string.Empty); }
        set { DataManager.Instance.SetString(PrefsKey.Tag_Channel, value); }
    }

    /// <summary>
    /// Restores the counters and the tag, and counts a new login day.
    /// </summary>
    public void Init()
    {
        string behaviourJson = DataManager.Instance.GetString(PrefsKey.Tag_PlayerBehaiver);
        playerBehaviour = string.IsNullOrEmpty(behaviourJson)
            ? new PlayerBehaviour() : JsonConvert.DeserializeObject<PlayerBehaviour>(behaviourJson);

        string today = DateTime.Today.ToString("yyyy-MM-dd");
        if (playerBehaviour.lastLoginDay != today)
        {
            if (playerBehaviour.lastLoginDay != null)
            {
                playerBehaviour.playerLoginDays++;
            }
            playerBehaviour.lastLoginDay = today;
            SaveBehaviour();
        }

        PlayerTag = DataManager.Instance.GetString(PrefsKey.Tag_PlayerTag);
        if (string.IsNullOrEmpty(PlayerTag))
        {
            TaggingPlayer();
        }
    }

    /// <summary>
    /// Tag = channel group | channel | payer state (Free, Payer).
    /// </summary>
    public void TaggingPlayer()
    {
        string group = DataManager.Instance.GetString(PrefsKey.Tag_ChannelGroupID, string.Empty);
        string channel = Tag_Channel;
        PlayerTag = (string.IsNullOrEmpty(group) ? "Unknown" : group) + "|"
                    + (string.IsNullOrEmpty(channel) ? "None" : channel) + "|" + (playerBehaviour.payTimes > 0 ? "Payer" : "Free");
        DataManager.Instance.SetString(PrefsKey.Tag_PlayerTag, PlayerTag);
    }

    /// <summary>
    /// Records a bought product with its price in cents and marks a paying player. The payment
    /// itself is counted by playerBehaviour.UserPay after it is reported.
    /// </summary>
    public void UserBuy(string InProductId, float InUsdPrice)
    {
        string items = DataManager.Instance.GetString(PrefsKey.Tag_PlayerBuyItems, string.Empty);
        string item = InProductId + ":" + GetCentCout(InUsdPrice);
        DataManager.Instance.SetString(PrefsKey.Tag_PlayerBuyItems, items.Length == 0 ? item : items + "," + item);
        DataManager.Instance.SetBool(PrefsKey.IS_PAY_USER_S, true);
    }

    public int PayTimes()
    {
        return playerBehaviour.payTimes;
    }

    /// <summary>
    /// Adds InCount to the counter of the action with the sub-key InParam.
    /// </summary>
    public void UserBehaviour(int InActionType, int InParam, int InCount)
    {
        string key = (ActionType)InActionType + "_" + InParam;
        int count;
        playerBehaviour.actions.TryGetValue(key, out count);
        playerBehaviour.actions[key] = count + InCount;
        SaveBehaviour();
    }

    /// <summary>
    /// US dollars to whole cents, e.g. 4.99 to 499.
    /// </summary>
    public static int GetCentCout(float InUsd)
    {
        return (int)Math.Round(InUsd * 100.0);
    }

    private void SaveBehaviour()
    {
        DataManager.Instance.SetString(PrefsKey.Tag_PlayerBehaiver, JsonConvert.SerializeObject(playerBehaviour));
    }
}
