/*
 * Adds extension overloads that subscribe a callback to a Toggle's value change or a Button's
 * click, and wrap the callback so a null one is skipped when the event fires.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Extensions
{
    public static class GameExtensions
    {
        public static void AddListener(this Toggle InToggle, UnityAction<bool> InCall)
        {
            // InCall is checked inside the wrapper each time the event fires. RemoveListener with
            // InCall will not detach this, because the wrapper is a different delegate.
            InToggle.onValueChanged.AddListener(InIsOn =>
            {
                if (InCall != null)
                {
                    InCall(InIsOn);
                }
            });
        }

        public static void AddListener(this Button InButton, UnityAction InCall)
        {
            InButton.onClick.AddListener(() =>
                                    {
                                        if (InCall != null)
                                        {
                                            InCall();
                                        }
                                    });
        }
    }
}
