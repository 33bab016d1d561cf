using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WordTown.UI
{
    /// <summary>
    /// A text on a background that is sized to the text.
    /// </summary>
    public class TextBgAdapter : MonoBehaviour
    {
        private const int PADDING = 10;
        private const float FADE_TIME = 0.8f;

        private Text text;

        private Text TextCmp
        {
            get
            {
                if (text == null)
                {
                    text = GetComponentInChildren<Text>(true);
                }
                return text;
            }
        }

        /// <summary>
        /// Sets the text and font size and returns the width the item now takes.
        /// </summary>
        public int SetString(string InText, int InFontSize)
        {
            TextCmp.text = InText;
            TextCmp.fontSize = InFontSize;

            int width = Mathf.CeilToInt(TextCmp.preferredWidth) + PADDING * 2;
            RectTransform rectTrans = (RectTransform)transform;
            rectTrans.sizeDelta = new Vector2(width, InFontSize + PADDING * 2);
            return width;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Fades the text in while the found word flies to it.
        /// </summary>
        public void DoFadeShow()
        {
            Show();
            Color color = TextCmp.color;
            color.a = 0f;
            TextCmp.color = color;
            TextCmp.DOFade(1f, FADE_TIME);
        }
    }
}
