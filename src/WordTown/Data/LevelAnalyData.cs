/*
 * Counts what happens in one level and hands the totals to the analytics reports when it ends.
 * EntryLevel zeroes every counter, stamps the start time and reports the entry. The Slide, Use,
 * OpenShop and NoMoney calls count events during play. FinishedLevel sends the counts with the
 * elapsed seconds, so EntryLevel must run first for that level.
 */
using System;
using ThirdParty.FbAPI;

namespace WordTown.Data
{
    /// <summary>
    /// Per-level play counters for the analytics rows; EntryLevel starts them afresh.
    /// </summary>
    public class LevelAnalyData
    {
        private DateTime entryTime = DateTime.Now;
        private int rightWord;
        private int wrongWord;
        private int extraWord;
        private int hintCount;
        private int shuffleCount;
        private int openShop;
        private int noMoney;
        /// <summary>
        /// Wrong words since the last right or extra word.
        /// </summary>
        private int wrongWordsInter;

        public void EntryLevel()
        {
            entryTime = DateTime.Now;
            rightWord = 0;
            wrongWord = 0;
            extraWord = 0;
            hintCount = 0;
            shuffleCount = 0;
            openShop = 0;
            noMoney = 0;
            wrongWordsInter = 0;
            BQAnalyReport.PutLevelEnter();
        }

        /// <summary>
        /// Play time is sent in whole seconds since EntryLevel.
        /// </summary>
        public void FinishedLevel(bool InResult)
        {
            // The cast truncates toward zero, so 59.9 seconds is reported as 59.
            int playTime = (int)(DateTime.Now - entryTime).TotalSeconds;
            BQAnalyReport.PutLevelPass(InResult, extraWord, rightWord, wrongWord, playTime, openShop, noMoney);
            FbManager.Instance.OnCompleteLevel(rightWord, wrongWord, hintCount, shuffleCount);
        }

        public void SlideRightWord()
        {
            rightWord++;
            // A right word ends the current run of wrong words, as an extra word does.
            wrongWordsInter = 0;
        }

        public void SlideWrongWord()
        {
            wrongWord++;
            // Unlike wrongWord, this run is zeroed by right and extra words: wrong, wrong, right,
            // wrong leaves it at 1 while wrongWord is 3.
            wrongWordsInter++;
        }

        public void SlideRightExtraWord()
        {
            extraWord++;
            wrongWordsInter = 0;
        }

        public void UseHint()
        {
            hintCount++;
        }

        public void UseShuffle()
        {
            shuffleCount++;
        }

        public void OpenShop()
        {
            openShop++;
        }

        public void NoMoney()
        {
            noMoney++;
        }

        public int GetSlideWrongWordsInter()
        {
            return wrongWordsInter;
        }

        public int GetNoMoneyTime()
        {
            return noMoney;
        }
    }
}
