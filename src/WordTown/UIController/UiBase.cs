using UnityEngine;

namespace WordTown.UIController
{
    /// <summary>
    /// Base of every screen opened by name. UiController drives the four hooks.
    /// </summary>
    public abstract class UiBase : MonoBehaviour
    {
        /// <summary>
        /// Once, right after the view is instantiated.
        /// </summary>
        protected abstract void OnInitUI();

        /// <summary>
        /// Before the view is shown, at every open.
        /// </summary>
        protected abstract void OnWillOpenUI();

        /// <summary>
        /// After the view is shown, at every open.
        /// </summary>
        protected abstract void OnUiOpened();

        /// <summary>
        /// After the view is closed.
        /// </summary>
        protected abstract void OnUiClosed();

        internal void InitUI()
        {
            OnInitUI();
        }

        internal void WillOpenUI()
        {
            OnWillOpenUI();
        }

        internal void UiOpened()
        {
            OnUiOpened();
        }

        internal void UiClosed()
        {
            OnUiClosed();
        }
    }
}
