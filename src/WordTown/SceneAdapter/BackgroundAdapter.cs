/*
 * Scales a background image uniformly so that its height fills the real screen height, after
 * applying the width ratio against the 720-wide design size. Awake runs it once, and it can be
 * called again later.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;

namespace WordTown.SceneAdapter
{
    /// <summary>
    /// 背景适配
    /// 由于底图是跟随相机大小来进行适配的，所以需要适配底图的宽高比
    /// </summary>
    public class BackgroundAdapter : MonoBehaviour
    {
        private Image img;

        private RectTransform rectTrans;

        private void Awake()
        {
            rectTrans = GetComponent<RectTransform>();

            Adapter();
        }

        public void Adapter()
        {
            float sceneHeightDelta = rectTrans.sizeDelta.y;

            float widthScale = GameManager.RealScreenWidth / Config.ORIGINAL_SCENE_WIDTH_F;

            if (widthScale < float.Epsilon)
            {
                return;
            }

            // Example: a 1080x2340 screen gives widthScale 1.5, so a 1280-high image becomes 1920,
            // which is below 2340, and the scale is 2340/1920 = 1.21875. An image already taller
            // than the screen is left unchanged.
            float adapterHeight = sceneHeightDelta * widthScale;

            if (adapterHeight > GameManager.RealScreenHeight)
            {
                return;
            }

            float heightScale = GameManager.RealScreenHeight / adapterHeight;

            if (heightScale < float.Epsilon)
            {
                heightScale = 1;
            }

            rectTrans.localScale = new Vector3(heightScale, heightScale, heightScale);
        }
    }
}
