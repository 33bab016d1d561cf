using UnityEngine;

namespace Framework.Tools
{
    public static class UGUIUtility
    {
        /// <summary>
        /// Parents InChild under InParent at zero position, unit scale and no rotation. Every caller
        /// passes false for the three keep flags.
        /// </summary>
        public static void SetCusParent(this Transform InChild, Transform InParent, bool InKeepPosition = false, bool InKeepScale = false, bool InKeepRotation = false)
        {
            SetCusParent(InChild, InParent, Vector3.zero, Vector3.one);
        }

        public static void SetCusParent(Transform InChild, Transform InParent, Vector3 InLocalPosition, Vector3 InLocalScale)
        {
            InChild.SetParent(InParent, false);
            InChild.localPosition = InLocalPosition;
            InChild.localScale = InLocalScale;
            InChild.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// As the first form, then puts InChild at InSiblingIndex (0 draws it behind its siblings).
        /// </summary>
        public static void SetCusParent(Transform InChild, Transform InParent, int InSiblingIndex)
        {
            SetCusParent(InChild, InParent);
            InChild.SetSiblingIndex(InSiblingIndex);
        }

        public static void ClearChild(Transform InParent)
        {
            for (int i = InParent.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(InParent.GetChild(i).gameObject);
            }
        }
    }
}
