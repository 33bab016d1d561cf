using UnityEngine;

namespace Framework.Tools
{
    public static class UGUIUtility
    {
        /// <summary>
        /// Parents InChild under InParent keeping local values (SetParent(parent, false)); each false
        /// flag then resets that local value: position to zero, scale to one, rotation to identity.
        /// </summary>
        public static void SetCusParent(this Transform InChild, Transform InParent, bool InKeepPosition = false, bool InKeepScale = false, bool InKeepRotation = false)
        {
            InChild.SetParent(InParent, false);
            if (!InKeepPosition)
            {
                InChild.localPosition = Vector3.zero;
            }
            if (!InKeepScale)
            {
                InChild.localScale = Vector3.one;
            }
            if (!InKeepRotation)
            {
                InChild.localRotation = Quaternion.identity;
            }
        }

        public static void SetCusParent(Transform InChild, Transform InParent, Vector3 InLocalPosition, Vector3 InLocalScale)
        {
            InChild.SetParent(InParent, false);
            InChild.localPosition = InLocalPosition;
            InChild.localScale = InLocalScale;
            InChild.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// As the reset form above, then puts InChild at InSiblingIndex (0 draws it behind its siblings).
        /// </summary>
        public static void SetCusParent(Transform InChild, Transform InParent, int InSiblingIndex)
        {
            SetCusParent(InChild, InParent, false, false, false);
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
