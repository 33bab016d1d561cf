/*
 * Enlarges a UI element uniformly on Start so that it covers the real screen along the axis the
 * CanvasScaler does not match. For a match value of 0 this is the height, for 1 the width; any
 * other match value keeps scale 1.
 */
using Framework;
using UnityEngine;
using WordTown.Manager;
using UnityEngine.UI;

public class GeometricScaling : MonoBehaviour
{
    private Image img;
    private RectTransform rectTrans;
    void Scaling()
    {
        rectTrans = GetComponent<RectTransform>();
        CanvasScaler scaler = GetComponentInParent<CanvasScaler>();

        var scale = 1.0f;

        if (0 == scaler.matchWidthOrHeight)
        {
            var height = rectTrans.sizeDelta.y;
            var ratio = GameManager.RealScreenWidth / Config.ORIGINAL_SCENE_WIDTH_F;
            if (ratio < float.Epsilon) return;

            // The element's height is converted to screen pixels using the width ratio.
            var screenHeight = height * ratio;
            // An element that already covers the screen keeps its current scale.
            if (screenHeight > GameManager.RealScreenHeight) return;

            // Example: design width 720 and real width 1080 give a ratio of 1.5. A 1000-unit-tall
            // element becomes 1500 pixels, so on a 1920-pixel-tall screen the scale is 1920 / 1500
            // = 1.28.
            scale = GameManager.RealScreenHeight / screenHeight;

        }
        else if (1 == scaler.matchWidthOrHeight)
        {
            var width = rectTrans.sizeDelta.x;
            var ratio = GameManager.RealScreenHeight / Config.ORIGINAL_SCENE_HEIGHT_F;
            if (ratio < float.Epsilon) return;

            var screenWidth = width * ratio;
            if (screenWidth > GameManager.RealScreenWidth) return;

            scale = GameManager.RealScreenWidth / screenWidth;
        }


        if (scale < float.Epsilon) scale = 1f;

        rectTrans.localScale = new Vector3(scale, scale, scale);
    }


    // Use this for initialization
    void Start()
    {
        Scaling();
    }


}
