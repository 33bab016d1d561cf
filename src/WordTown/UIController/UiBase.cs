using UnityEngine;

namespace WordTown.UIController
{
    /// <summary>
    /// Base of every screen opened by name. UiController drives the four hooks: OnInitUI once after
    /// the view is made, OnWillOpenUI and OnUiOpened before and after it is shown at every open,
    /// OnUiClosed after it is closed.
    /// </summary>
    public abstract class UiBase : MonoBehaviour
    {
        protected virtual void OnInitUI()
        {
        }

        protected virtual void OnWillOpenUI()
        {
        }

        protected virtual void OnUiOpened()
        {
        }

        protected virtual void OnUiClosed()
        {
        }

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
