/*
 * Lays out found answer words as pooled text items across three rows. Each added word goes into a
 * list sorted by length, then by string comparison. Every add hides all items and places them
 * again in that order, lowering the font size until everything fits in three rows. Reset clears
 * the words and restores the default font size.
 */
using UnityEngine;
using System.Collections.Generic;
using WordTown.ResourcesAPI;
using UnityEngine.UI;
using Framework.Tools;

namespace WordTown.UI
{
    public class UiAnswer : MonoBehaviour
    {
        /// <summary>
        /// Width of one row; the rows end at cumulative lengths 680, 1360 and 2040.
        /// </summary>
        const int ANSWER_ROOT_LENGTH = 680;
        const int DEFAULT_FONT_SIZE = 26;
        RectTransform answerUpRoot;
        RectTransform answerMiddleRoot;
        RectTransform answerDownRoot;
        GameObject answerPrefab;
        /// <summary>
        /// Kept sorted, and entry i is shown by answerTexts[i].
        /// </summary>
        List<string> foundAnswers = new List<string>();
        /// <summary>
        /// Pool of item instances that only grows; Reset hides items but keeps them for reuse.
        /// </summary>
        List<TextBgAdapter> answerTexts = new List<TextBgAdapter>();
        int currentFontSize;
        private void Awake()
        {
            Transform trans = transform;
            answerUpRoot = trans.Find("FirstRow") as RectTransform;
            answerMiddleRoot = trans.Find("SecRow") as RectTransform;
            answerDownRoot = trans.Find("ThirdRow") as RectTransform;
            answerPrefab = Singleton<ResourcesManager>.Instance.Load<GameObject>("Game/Prefabs/Answer");
           
            UGUIUtility.ClearChild(answerUpRoot);
            UGUIUtility.ClearChild(answerMiddleRoot);
            UGUIUtility.ClearChild(answerDownRoot);
            
        }
      
        public TextBgAdapter AddAnswer(string InAnswer)
        {
            foundAnswers.Add(InAnswer);
            foundAnswers.Sort(SortAnswer);
            // New instances are not parented here; AdaptAnswers moves each one under its row.
            while (answerTexts.Count < foundAnswers.Count)
            {
                GameObject answerItem = GameObject.Instantiate(answerPrefab);
                TextBgAdapter answerText = answerItem.GetComponent<TextBgAdapter>();
                answerTexts.Add(answerText);
            }
            ResetAnswerTexts();
            AdaptAnswers();

            // Forces layout now so the returned item's position is already valid this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(answerUpRoot);
            LayoutRebuilder.ForceRebuildLayoutImmediate(answerMiddleRoot);
            LayoutRebuilder.ForceRebuildLayoutImmediate(answerDownRoot);

            // Finds where the new word landed after sorting; with duplicate words the first match
            // is returned.
            for(int i = 0; i < foundAnswers.Count; ++i)
            {
                if (foundAnswers[i].Equals(InAnswer))
                {
                    return answerTexts[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the sorted words, adding each item's width plus 10 of spacing to a running length
        /// that spans all three rows. If the total passes 2040, it lowers the font by one and
        /// starts over from zero. The smaller size persists until Reset.
        /// </summary>
        void AdaptAnswers()
        {
            int curLength = 0;
            for(int i = 0; i < foundAnswers.Count; ++i)
            {
                TextBgAdapter answerText = answerTexts[i];
                int addLength = answerText.SetString(foundAnswers[i], currentFontSize) + 10;
                // A word that would straddle a row end starts the next row: at 600 with width 100,
                // 700 passes 680, so the length becomes 780 and the word goes to the middle row.
                if(curLength <= ANSWER_ROOT_LENGTH && curLength + addLength > ANSWER_ROOT_LENGTH)
                {
                    curLength = ANSWER_ROOT_LENGTH + addLength;
                }
                else if(curLength <= 1360 && curLength + addLength > 1360)
                {
                    curLength = 1360 + addLength;
                }    
                else
                {
                    curLength += addLength;
                }
                if(curLength > 2040)
                {
                    --currentFontSize;
                    AdaptAnswers();
                    return;
                }
                // The running length after adding the word picks its row: up to 680 is the first
                // row, up to 1360 the second, beyond that the third.
                RectTransform root = curLength <= ANSWER_ROOT_LENGTH ? answerUpRoot : (curLength <= 1360 ? answerMiddleRoot : answerDownRoot);
                UGUIUtility.SetCusParent(answerText.transform, root, false, false, false);
                answerText.Show();
            }
        }

        /// <summary>
        /// Shorter words come first, and words of equal length are ordered by string comparison, so
        /// the order stays stable on every re-sort.
        /// </summary>
        int SortAnswer(string left, string right)
        {
            int res = left.Length.CompareTo(right.Length);
            if(res == 0)
            {
                res = left.CompareTo(right);
            }
            return res;
        }

        /// <summary>
        /// Re-shows only the items that hold words; spare pooled items stay hidden.
        /// </summary>
        public void SetAnswersNormalState()
        {
            for(int i = 0; i < foundAnswers.Count; ++i)
            {
                answerTexts[i].Show();
            }
        }

        public void Reset()
        {
            ResetAnswerTexts();
            
            currentFontSize = DEFAULT_FONT_SIZE;
            foundAnswers.Clear();
        }
        void ResetAnswerTexts()
        {
            for(int i = 0; i < answerTexts.Count; ++i)
            {
                answerTexts[i].Hide();
            }
        }
    }
}
