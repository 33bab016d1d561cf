/*
 * Drives two combo background layers. Awake stretches both layers vertically to fit the screen,
 * sets them to 1.2 times their rest scale and hides them. ShowComboBgEffect shows a layer by
 * scaling it down to rest, or hides it by scaling it back up. A value of 1 or 2 shows the normal
 * layer. A value above 2 brings in the max layer and then removes the normal one. A value below 1
 * hides whichever layers are active.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Framework;

public class ComboBGEffect : MonoBehaviour
{

    public Transform BG_Combo;
    public Transform BG_Combo_max;

    GameObject bgComboGameObj;
    GameObject bgComboMaxGameObj;

    Vector3 originLocalScale = Vector3.one;

    void Awake()
    {
        bgComboGameObj = BG_Combo.gameObject;
        bgComboMaxGameObj = BG_Combo_max.gameObject;
        // heightScale is the vertical stretch that remains after the width is matched. A screen
        // twice the design width and twice its height gives 1; a relatively taller screen gives
        // more than 1.
        float widthScale = Screen.width / Config.ORIGINAL_SCENE_WIDTH_F;
        float heightScale = Screen.height / (Config.ORIGINAL_SCENE_HEIGHT_F * widthScale);

        Vector3 tmpScale = BG_Combo.localScale;
        tmpScale.y = heightScale;
        BG_Combo.localScale = tmpScale;

        tmpScale = BG_Combo_max.localScale;
        tmpScale.y = heightScale;
        BG_Combo_max.localScale = tmpScale;

        originLocalScale = BG_Combo.localScale;

        BG_Combo_max.localScale = originLocalScale * 1.2f;
        BG_Combo.localScale = originLocalScale * 1.2f;

        if (bgComboGameObj.activeSelf)
        {
            bgComboGameObj.SetActive(false);
        }
        if (bgComboMaxGameObj)
        {
            bgComboMaxGameObj.SetActive(false);
        }
    }

    public void ShowComboBgEffect(int InCorrectTimes)
    {
        if (InCorrectTimes < 1)
        {
            if (bgComboGameObj.activeSelf)
            {
                BG_Combo.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() =>
                {
                    bgComboGameObj.SetActive(false);
                });
            }
            if (bgComboMaxGameObj.activeSelf)
            {
                BG_Combo_max.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() =>
                {
                    bgComboMaxGameObj.SetActive(false);
                });
            }

        }
        else if (InCorrectTimes > 2)
            StartCoroutine(ChangeToHighCombo());
        else
        {
            // A hide still running would switch the background off again when it ends.
            BG_Combo.DOKill();
            bgComboGameObj.SetActive(true);
            BG_Combo.DOScale(originLocalScale, 0.8f);
        }
    }

    /// <summary>
    /// Runs only when the max layer is hidden. After the max layer's 0.8 s scale-in, the normal
    /// layer scales out and is hidden.
    /// </summary>
    IEnumerator ChangeToHighCombo()
    {
        if (!bgComboMaxGameObj.activeSelf)
        {
            bgComboMaxGameObj.SetActive(true);
            BG_Combo_max.DOScale(originLocalScale, 0.8f);

            yield return new WaitForSeconds(0.8f);

            BG_Combo.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() =>
            {
                bgComboGameObj.SetActive(false);
            });
        }

    }

}
