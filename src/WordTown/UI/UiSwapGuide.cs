using Framework.Tools;
using UnityEngine.UI;
using WordTown.UIController;

namespace WordTown.UI
{
    /// <summary>
    /// The first-use guide of the letter swap; its button closes it.
    /// </summary>
    public class UiSwapGuide : UiBase
    {
        public ThemeText describe;
        public Button closeButton;

        public void Init(int InDescribeId)
        {
            describe.UpdateText(InDescribeId);
        }

        protected override void OnInitUI()
        {
            closeButton.onClick.AddListener(Close);
        }

        protected override void OnWillOpenUI()
        {
        }

        protected override void OnUiOpened()
        {
        }

        protected override void OnUiClosed()
        {
        }

        public void Close()
        {
            MonoSingleton<UiController>.Instance.CloseUI("SwapGuide", true);
        }
    }
}
