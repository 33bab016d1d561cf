/*
 * Plays the chosen sound effect through AudioManager whenever the Button on the same GameObject is
 * clicked; Awake attaches the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Tools;

namespace Framework.Audio
{
    [ExecuteInEditMode]
    public class AudioPlayer : MonoBehaviour
    {
        [SerializeField]
        [Header("请选择点击该按钮要播放的音乐片段")]
        private AudioName soundName;

        private void Awake()
        {
            gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlaySound(soundName);
            });
        }
    }
}
