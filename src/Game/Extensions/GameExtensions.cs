using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Extensions
{
    public static class GameExtensions
    {
        public static void AddListener(this Toggle toggle, UnityAction<bool> call)
        {
            toggle.onValueChanged.AddListener(b =>
            {
                if (call != null)
                {
                    call(b);
                }
            });
        }

        public static void AddListener(this Button btn, UnityAction call)
        {
            btn.onClick.AddListener(() =>
                                    {
                                        if (call != null)
                                        {
                                            call();
                                        }
                                    });
        }
    }
}
