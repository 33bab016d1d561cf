using Framework.Tools;
using UnityEngine.UI;
using WordTown.Data;
using WordTown.Manager;
using WordTown.UIController;

namespace WordTown.UI
{
    /// <summary>
    /// Shows a reward; the claim button grants it once and closes the screen.
    /// </summary>
    public class UiGameReward : UiBase
    {
        public UIProp prop;
        public Button claimButton;

        private int propId;
        private int count;
        private PropFrom from;

        public void Init(int InPropId, int InCount, PropFrom InFrom)
        {
            propId = InPropId;
            count = InCount;
            from = InFrom;
            prop.Show(new PropLocalData(InPropId, InCount));
        }

        protected override void OnInitUI()
        {
            claimButton.onClick.AddListener(Claim);
        }

        /// <summary>
        /// Gold flies to the counter and is credited when it lands; other props are added at once.
        /// </summary>
        public void Claim()
        {
            if (propId == ConfigData.GOLD_ID)
            {
                MonoSingleton<UiController>.Instance.FlyGold(claimButton.transform.position, count, from, false);
            }
            else
            {
                DataManager.Player.AddProp(propId, count, from);
            }
            MonoSingleton<UiController>.Instance.CloseUI(UiName.UI_GAME_REWARD_S, true);
        }
    }
}
