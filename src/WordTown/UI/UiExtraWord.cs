/*
 * Shows the player's extra words in a scroll list, together with a progress bar and a gold amount.
 * Init is the entry point. It keeps the game UI, takes the gold label from that UI's extra-word
 * config and sets the same progress on both the slider and the fill image. It then fills reused
 * text items with the words.
 */
using UnityEngine;
using System.Collections.Generic;
using WordTown.Manager;
using WordTown.UIController;
using Framework.Tools;
using UnityEngine.UI;

namespace WordTown.UI
{
    public class UiExtraWord : UiBase
    {
        public Slider slider;
        public Transform gold;
        public Text goldCount;
        public ScrollRect scrollRect;
        public Transform itemRoot;
        public Text itemAsset;
        public Image buttonSlider;
        UiGame uiGame;
        /// <summary>
        /// Reused text items; one per word, with extras hidden rather than destroyed.
        /// </summary>
        List<Text> mExtraWordItems = new List<Text>();
        protected override void OnInitUI()
        {
        }
        protected override void OnUiClosed()
        {
        }
        protected override void OnUiOpened()
        {
        }
        protected override void OnWillOpenUI()
        {
        }
        public void Init(UiGame InUiGame, float InProgress)
        {
            uiGame = InUiGame;
            goldCount.text = uiGame.ExtraWordCfg.Gold.ToString();
            slider.value = InProgress;
            buttonSlider.fillAmount = InProgress;
            SetExtraWords();
        }
        void SetExtraWords()
        {
            string[] extraWords = DataManager.Player.GetExtraWord();
            // A null word array counts as zero words, so every existing item is hidden.
            int totalLength = (extraWords == null) ? 0 : (extraWords.Length);
            while(mExtraWordItems.Count < totalLength)
            {
                mExtraWordItems.Add(InstantiateItem());
            }
            for(int i = 0; i < mExtraWordItems.Count; ++i)
            {
                if(i < totalLength)
                {
                    mExtraWordItems[i].gameObject.SetActive(true);
                    mExtraWordItems[i].text = extraWords[i];
                }else
                {
                    mExtraWordItems[i].gameObject.SetActive(false);
                }
            }
            // The layout must be rebuilt before the content height is read below.
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
            // Vertical scrolling is enabled only when the content is taller than the viewport.
            scrollRect.vertical = scrollRect.viewport.rect.height < scrollRect.content.rect.height;
            // A value of 1 scrolls the list to the top.
            scrollRect.verticalNormalizedPosition = 1;
        }
        Text InstantiateItem()
        {
            // Clones the template under itemRoot and activates the clone, so the template itself
            // can stay inactive.
            GameObject item = GameObject.Instantiate(itemAsset.gameObject, itemRoot);
            item.SetActive(true);
            return item.GetComponent<Text>();
        }
        public void Close()
        {
            MonoSingleton<UiController>.Instance.CloseUI(UiName.UI_EXTRA_WORD_S, true);
        }
    }
}
