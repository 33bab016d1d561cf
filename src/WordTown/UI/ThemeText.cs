using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;

namespace WordTown.UI
{
    /// <summary>
    /// Shows a DescribeConfigEN text in the Text on the same object.
    /// </summary>
    public class ThemeText : MonoBehaviour
    {
        private Text text;

        /// <summary>
        /// InArgs fill the text's {0}, {1}... placeholders.
        /// </summary>
        public void UpdateText(int InId, string[] InArgs = null)
        {
            if (text == null)
            {
                text = GetComponent<Text>();
            }

            string describe = DataManager.Instance.SelectDescribeById(InId);
            text.text = InArgs == null ? describe : string.Format(describe, InArgs);
        }
    }
}
