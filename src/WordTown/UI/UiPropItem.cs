using System;
using Framework.Reflection.Sync;
using UnityEngine;
using UnityEngine.Events;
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
        private readonly GameObject gameObj;
        private readonly Button button;
        private readonly Text countText;
        private readonly UnityAction onButtonClicked;
        private readonly SyncBase.DlgtPropertyChanged onCountChanged;

        public RectTransform RectTrans { get; private set; }

        public UiPropItem(UiGame InOwner, Transform InUiGameRoot, int InPropId, Action InOnClicked)
        {
            propId = InPropId;
            onClicked = InOnClicked;

            Transform trans = InUiGameRoot.Find("BottomBar/" + (InPropId == ConfigData.HINT_ID ? "Prompt" : "Shuffle"));
            gameObj = trans.gameObject;
            RectTrans = (RectTransform)trans;
            button = trans.GetComponent<Button>();
            countText = trans.Find("Count").GetComponent<Text>();

            onButtonClicked = UseProp;
            button.onClick.AddListener(onButtonClicked);
            onCountChanged = OnPropCountChanged;
            DataManager.Player.RegisterPropCountChanged(propId, onCountChanged);
            UpdatePropCount(DataManager.Player.GetPropCount(propId));
        }

        public void SetActive(bool InActive)
        {
            gameObj.SetActive(InActive);
        }

        public bool IsActive()
        {
            return gameObj.activeSelf;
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
            bool isUsed = DataManager.Player.GetPropCount(propId) > 0
                ? DataManager.Player.UseProp(propId)
                : DataManager.Player.BuyPropAndUse(propId);
            if (isUsed && onClicked != null)
            {
                onClicked();
            }
        }

        public void Dispose()
        {
            DataManager.Player.UnRegisterPropCountChanged(propId, onCountChanged);
            button.onClick.RemoveListener(onButtonClicked);
        }

        private void OnPropCountChanged(object InOldValue, object InCurValue)
        {
            UpdatePropCount((int)InCurValue);
        }
    }
}
