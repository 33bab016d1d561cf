using System;
using Framework.Tools;
using UnityEngine.UI;
using WordTown.UIController;

namespace WordTown.UI
{
    /// <summary>
    /// A guide that shows one describe text; its button closes it and then runs the caller's action.
    /// </summary>
    public class UiGuideCommon : UiBase
    {
        public ThemeText describe;
        public Button closeButton;

        private Action onClosed;

        /// <summary>
        /// InX is -1 at every caller; its meaning is not in the tree.
        /// </summary>
        public void Init(int InDescribeId, int InX, Action InOnClosed)
        {
            onClosed = InOnClosed;
            describe.UpdateText(InDescribeId);
        }

        protected override void OnInitUI()
        {
            closeButton.onClick.AddListener(Close);
        }

        /// <summary>
        /// Closes the screen by its name (the view carries the name it was opened by).
        /// </summary>
        public void Close()
        {
            Action closedAction = onClosed;
            onClosed = null;
            MonoSingleton<UiController>.Instance.CloseUI(name, true);
            if (closedAction != null)
            {
                closedAction();
            }
        }
    }
}
