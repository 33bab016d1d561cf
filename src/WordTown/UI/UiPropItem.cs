using System;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;

namespace WordTown.UI
{
    /// <summary>
    /// A prop button of the game screen (BottomBar/Prompt for the hint, BottomBar/Shuffle for the
    /// shuffle) with its count text (Count) kept current.
    /// </summary>
    public class UiPropItem : IDisposable
    {
        private readonly int propId;
        private readonly Action onClicked;
        private readonly Button button;
        private readonly Text countText;

        public RectTransform RectTrans { get; private set; }

        public UiPropItem(UiGame InOwner, Transform InUiGameRoot, int InPropId, Action InOnClicked)
        {
            propId = InPropId;
            onClicked = InOnClicked;

            RectTrans = (RectTransform)InUiGameRoot.Find("BottomBar/" + (InPropId == ConfigData.HINT_ID ? "Prompt" : "Shuffle"));
            button = RectTrans.GetComponent<Button>();
            countText = RectTrans.Find("Count").GetComponent<Text>();

            button.onClick.AddListener(UseProp);
            DataManager.Player.RegisterPropCountChanged(propId, OnPropCountChanged);
            UpdatePropCount(DataManager.Player.GetPropCount(propId));
        }

        public void SetActive(bool InActive)
        {
            RectTrans.gameObject.SetActive(InActive);
        }

        public bool IsActive()
        {
            return RectTrans.gameObject.activeSelf;
        }

        public void SetEnabled(bool InEnabled)
        {
            button.interactable = InEnabled;
        }

        public void UpdatePropCount(int InCount)
        {
            countText.text = InCount.ToString();
        }

        /// <summary>
        /// Uses one from stock; with none, buys one with gold. The owner's action runs only when
        /// the prop was used or paid for.
        /// </summary>
        public void UseProp()
        {
            if (DataManager.Player.GetPropCount(propId) > 0 ? DataManager.Player.UseProp(propId) : DataManager.Player.BuyPropAndUse(propId))
            {
                onClicked();
            }
        }

        public void Dispose()
        {
            DataManager.Player.UnRegisterPropCountChanged(propId, OnPropCountChanged);
            button.onClick.RemoveListener(UseProp);
        }

        private void OnPropCountChanged(object InOldValue, object InCurValue)
        {
            UpdatePropCount((int)InCurValue);
        }
    }
}
