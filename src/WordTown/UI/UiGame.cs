/*
 * Runs the HUD of a word-puzzle level. CustomStart looks up child objects by path, builds the hint
 * and shuffle prop items and loads the extra-word tier, and Init then binds the scene and game
 * controllers and registers two answer-eliminated callbacks. The controller later calls in to
 * update the found-answer list, the selection bar, interjections, toasts and the extra-word meter.
 * Each hint click reveals one letter of the controller's next answer and keeps the revealed cells
 * in promptList until the word is complete and handed back through HandleAnswer. CustomStart must
 * run before Init, OnDisable or any prop method, since they use the fields it fills.
 */
using DG.Tweening;
using Framework.Audio;
using Framework.Timer;
using Framework.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using ThirdParty.Debug;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WordTown.Core;
using static WordTown.Data.LevelData;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.SceneController;
using WordTown.UIController;
using SQLite3TableDataTmp;

namespace WordTown.UI
{
    /// <summary>
    /// 游戏场景UI
    /// </summary>
    public class UiGame : MonoBehaviour
    {
        /// <summary>
        /// Used as the duration of the letter flight to the answer list, and as the delay before
        /// the extra-word meter changes, so the meter updates as the letters arrive.
        /// </summary>
        public const float WORD_FLY_ANIM_TIME = 0.8f;
        public const float EXTRA_FLY_ANIM_TIME = 0.5f;

        private Transform trans = null;

        private Animation succeedAnimation = null;
        /// <summary>
        /// Taken from the clip's own name so GameSucceed and ResetSucceedAnimation can set its
        /// speed and time directly.
        /// </summary>
        private AnimationState succeedAnimState = null;

        private Text levelText;

        //额外奖励
        private GameObject extraGameObj = null;
        private Image extraImg;
        private Button extraBtn;
        /// <summary>
        /// Starts from DataManager.Player.ExtraWordCount and is raised locally by OnExtraWordFound,
        /// which then syncs the new value back. Progress within a tier is (extraWordCount -
        /// MinWordNum) / WordNum.
        /// </summary>
        private int extraWordCount;
        /// <summary>
        /// Current reward tier, built by GetExtraWordConfig and replaced whenever the player's
        /// ExtraRewardId changes.
        /// </summary>
        public ExtraWordConfig ExtraWordCfg;

        private Animator extraAnim;
        private Transform extraTrans;

        //阴影
        private GameObject menuShadow;
        private GameObject sceneShadow;

        private GameSceneController sceneController;
        private GameController controller;

        /// <summary>
        ///  单词列表
        /// </summary>
        private UiAnswer uiAnswer;

        //选中的文本
        private RectTransform selectRectTrans;
        private Text selectText;
        private Animation selectAnim;

        //词穷提示
        public readonly int StartInterjectionIndex = 2;
        /// <summary>
        /// OnAnswerEliminated subtracts StartInterjectionIndex from the streak and clamps the
        /// result to EndInterjectionIndex, which is the last valid slot of the six-element
        /// interjection array.
        /// </summary>
        public readonly int EndInterjectionIndex = 5;
        private GameObject[] interjection;

        private CanvasGroup toastCanvas;
        private ThemeText toastText;

        private TimerTrigger timerTrigger;

        /// <summary>
        /// 道具，只包括clear与随机
        /// </summary>
        private Dictionary<int, UiPropItem> propDict;

        private GameObject propBG;
        private GameObject hintBG;

        //主题词的文字

        private Text themeText;

        private Transform startTrans;
        private Text startText;

        public void CustomStart()
        {

            trans = transform;
            succeedAnimation = trans.GetComponent<Animation>();
            succeedAnimState = succeedAnimation[succeedAnimation.clip.name];

            levelText = trans.Find("Level/Text").GetComponent<Text>();

            extraTrans = trans.Find("ExtraWord/root");
            extraGameObj = extraTrans.parent.gameObject;
            extraImg = extraTrans.Find("ExtraWord_bg/Fg").GetComponent<Image>();
            extraBtn = extraTrans.Find("ExtraWord_bg").GetComponent<Button>();
            extraAnim = extraTrans.GetComponent<Animator>();

            menuShadow = trans.Find("MenuShadow").gameObject;
            sceneShadow = trans.Find("SceneShadow").gameObject;

            //词穷提示
            uiAnswer = trans.Find("Answer").GetComponent<UiAnswer>();
            Transform selectBarTrans = trans.Find("Select");
            selectRectTrans = selectBarTrans.GetComponent<RectTransform>();
            selectText = selectBarTrans.Find("Text").GetComponent<Text>();
            selectAnim = selectBarTrans.GetComponent<Animation>();

            //额外奖励
            extraBtn.onClick.AddListener(() =>
            {
                ((UiExtraWord)UiController.Instance.OpenUI(UiName.UI_EXTRA_WORD_S)).Init(this, 
                    (extraWordCount - ExtraWordCfg.MinWordNum) / ExtraWordCfg.WordNum);
            });

            Transform interjectionRoot = trans.Find("Interjection");
            // Slots 0 to 5 are filled in a fixed order, and OnAnswerEliminated picks one by streak
            // length, so reordering these lines changes which word each streak shows.
            interjection = new GameObject[6];
            interjection[0] = interjectionRoot.Find("Good").gameObject;
            interjection[1] = interjectionRoot.Find("Wonderful").gameObject;
            interjection[2] = interjectionRoot.Find("Awesome").gameObject;
            interjection[3] = interjectionRoot.Find("Perfect").gameObject;
            interjection[4] = interjectionRoot.Find("Amazing").gameObject;
            interjection[5] = interjectionRoot.Find("Incredible").gameObject;

            toastCanvas = trans.Find("Toast").GetComponent<CanvasGroup>();
            toastText = trans.Find("Toast/Text").GetComponent<ThemeText>();
            themeText = trans.Find("Theme").GetComponent<Text>();

            //道具
            propBG = trans.Find("BottomBar/PropBG").gameObject;
            hintBG = trans.Find("BottomBar/HintBG").gameObject;
            
            startTrans = trans.Find("StartAnim");
            startText = startTrans.GetComponentInChildren<Text>();

            // Only the hint and shuffle items are added. HideProp, ShowProp, UpdateProp,
            // SetPropEnabled and GetPropItem index the dictionary directly, so any other id throws
            // KeyNotFoundException.
            propDict = new Dictionary<int, UiPropItem>();
            UiPropItem hintItem = new UiPropItem(this, trans, ConfigData.HINT_ID, OnPromptBtnClicked);
            propDict.Add(ConfigData.HINT_ID, hintItem);

            UiPropItem shuffleItem = new UiPropItem(this, trans, ConfigData.SHUFFLE_ID, OnShuffleBtnClicked);
            propDict.Add(ConfigData.SHUFFLE_ID, shuffleItem);
            // OnDisable removes this listener. The tier and count are read after registering, so a
            // later id change rebuilds ExtraWordCfg through OnExtraRewardIdChanged.
            DataManager.Player.RegisterPropertyChanged("ExtraRewardId", OnExtraRewardIdChanged);
            ExtraWordCfg = GetExtraWordConfig(DataManager.Player.ExtraRewardId);
            extraWordCount = DataManager.Player.ExtraWordCount;
        }

        /// <summary>
        /// Looks the id up in the config table. When there is no row for it, it extrapolates from
        /// the last row returned for Id &gt; 0, keeping WordNum and Gold and raising MinWordNum by
        /// WordNum per step past that row. For example, a last row with Id 10, MinWordNum 100 and
        /// WordNum 20, asked for id 12, gives offset 2 and MinWordNum 140. An empty result throws
        /// on configs[-1].
        /// </summary>
        private ExtraWordConfig GetExtraWordConfig(int InExtraRewardId)
        {
            ExtraWordConfig config = DataManager.Instance.SelectConfigById<ExtraWordConfig>(InExtraRewardId, true);
            if (null == config)
            {
                var configs= DataManager.Instance.SelectConfigArrayT<ExtraWordConfig>(new string[] { "Id" }, new string[] { ">" }, new object[] { 0 }, null);
                ExtraWordConfig maxConfig = configs[configs.Length - 1];
                int offset = InExtraRewardId - maxConfig.Id;
                config = new ExtraWordConfig(InExtraRewardId, 
                    maxConfig.MinWordNum + (int)maxConfig.WordNum * offset,
                    maxConfig.WordNum, 
                    maxConfig.Gold);
                   
            }
            return config;
        }

        

        void Start()
        {
            // Removed only through UnRegisterAllUiClosedEvent, not in OnDisable.
            UiController.Instance.RegisterAllUiClosed(this.OnAllUiClosedEvent);
        }

        /// <summary>
        /// Cancels any pending timer, then disposes and removes both prop items. After this the
        /// dictionary is empty, so prop methods fail until CustomStart runs again.
        /// </summary>
        void OnDisable()
        {
            if (timerTrigger != null)
                timerTrigger.Cancel();

            foreach (var item in propDict)
            {
                item.Value.Dispose();
            }
            propDict.Clear();
            DataManager.Player.UnRegisterPropertyChanged("ExtraRewardId", OnExtraRewardIdChanged);
        }

        /// <summary>
        /// Opens the out-of-words panel once all UI has closed, but only when no shuffle is running
        /// and the controller has no next answer left.
        /// </summary>
        void OnAllUiClosedEvent()
        {
            if (!controller.IsShufflePlaying && controller.NextAnswer == null)
            {
                UiController.Instance.OpenUI(UiName.UI_OUT_OF_WORD_S);
            }
        }

        public void UnRegisterAllUiClosedEvent()
        {
            // Unregistering is skipped when the UiController instance is not usable.
            if (UiController.IsInstanceUseful)
            {
                UiController.Instance.UnRegisterAllUiClosedEvent(this.OnAllUiClosedEvent);
            }
        }

        /// <summary>
        /// Clears the theme text and fades it out, hides both shadows, empties the answer list and
        /// drops the interjection flag, so a replayed level starts from a blank HUD.
        /// </summary>
        private void Reset()
        {
            themeText.text = string.Empty;
            themeText.DOFade(0f, 0.03f);
            if (menuShadow.activeSelf)
                menuShadow.SetActive(false);
            if (sceneShadow.activeSelf)
                sceneShadow.SetActive(false);
            uiAnswer.Reset();
            OnAnswerEliminatedState = false;
        }

        #region 初始化

        public void Init(GameSceneController InSceneController, GameController InController, int InLevel)
        {
            // Reset runs before the controllers are bound. OnAnswerFind and SetPromptState are
            // then registered on each call, and UpdateExtraWordImg relies on ExtraWordCfg having
            // been set by CustomStart.
            Reset();
            this.sceneController = InSceneController;
            this.controller = InController;
            levelText.text = "LEVEL " + InLevel;
            controller.RegisterAnswerEliminatedAction(this.OnAnswerFind);
            controller.RegisterAnswerEliminatedAction(this.SetPromptState);  

            UpdateExtraWordImg();
        }

        public void PlayStartAnim()
        {
            // The theme is upper-cased and each space becomes a line break, so "fruit salad" shows
            // as "FRUIT" over "SALAD".
            startText.text = sceneController.Data.Theme.ToUpper().Replace(" ", "\n");
            startTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            startText.DOFade(1f, 0.1f);
            // After 2 seconds the title fades to 0.1 and slides down by START_MOVE_END_DISY over
            // START_MOVE_END_TIME. It is then reset to position zero and scale zero so the next
            // DOScale grows it from nothing.
            new TimerTrigger(2f, () =>
            {
                startText.DOFade(0.1f, START_MOVE_END_TIME);
                startTrans.DOLocalMoveY(startTrans.localPosition.y - START_MOVE_END_DISY, START_MOVE_END_TIME).OnComplete(() =>
                {
                    startTrans.localPosition = Vector3.zero;
                    startTrans.localScale = Vector3.zero;
                });
            }, null).Run();
        }

        /// <summary>
        /// 在进入游戏时，游戏主题逐渐出现
        /// </summary>
        public void ShowTheme()
        {
            themeText.text = sceneController.Data.Theme.ToUpper();
            themeText.DOFade(1f, 0.3f);
        }

        public void HideProp(params int[] InPropIds)
        {
            for (int i = 0, length = InPropIds.Length; i < length; i++)
            {
                propDict[InPropIds[i]].SetActive(false);
            }
        }

        public void ShowProp(params int[] InPropIds)
        {
            for (int i = 0, length = InPropIds.Length; i < length; i++)
            {
                propDict[InPropIds[i]].SetActive(true);
            }

            // Only ShowProp refreshes the backgrounds. HideProp leaves them as they were.
            SetPropBackground();
        }

        /// <summary>
        /// Both props active shows propBG, and only the hint active shows hintBG. When the hint is
        /// hidden neither background shows, even if shuffle is visible.
        /// </summary>
        private void SetPropBackground()
        {
            propBG.SetActive(false);
            hintBG.SetActive(false);
            if (propDict[ConfigData.HINT_ID].IsActive())
            {
                if (propDict[ConfigData.SHUFFLE_ID].IsActive())
                    propBG.SetActive(true);
                else
                    hintBG.SetActive(true);
            }
        }

        public void UpdateProp(int InPropId)
        {
            propDict[InPropId].UpdatePropCount(DataManager.Player.GetPropCount(InPropId));
        }

        /// <summary>
        /// 设置道具的可用性
        /// </summary>
        /// <param name="InEnabled">是否可用</param>
        /// <param name="InPropIds">道具ID</param>
        public void SetPropEnabled(bool InEnabled, params int[] InPropIds)
        {
            for (int i = 0, length = InPropIds.Length; i < length; i++)
            {
                propDict[InPropIds[i]].SetEnabled(InEnabled);
            }
        }

        public UiPropItem GetPropItem(int InPropId)
        {
            return propDict[InPropId];
        }

        #endregion

        #region 交换事件

        /// <summary>
        /// Partial hints are cleared before entering swap mode, since swapping moves cells and the
        /// stored promptList cells would no longer match. The swap guide opens only while its pref
        /// flag is still true (the default), and the flag is then set false.
        /// </summary>
        void OnSwapBtnClicked()
        {
            menuShadow.SetActive(true);
            ClearPromptState();
            controller.SwitchSwapState();

            InvokeOnUseProp();
            if (DataManager.Instance.GetBool(PrefsKey.GUIDE_SWAP_WORD_HELP_S, true))
            {
                ((UiSwapGuide)UiController.Instance.OpenUI(UiName.UI_SWAP_GUIDE_S)).Init(20037);
                DataManager.Instance.SetBool(PrefsKey.GUIDE_SWAP_WORD_HELP_S, false);
            }      
        }

        /// <summary>
        /// Counterpart of the menuShadow.SetActive(true) in OnSwapBtnClicked.
        /// </summary>
        public void SwapFinished()
        {
            menuShadow.SetActive(false);
        }

        #endregion

        #region 提示事件

        /// <summary>
        /// When the controller's next answer is still the word being revealed, the index is kept
        /// and the next letter is shown. A different word restarts at index 0 with an emptied list,
        /// whose capacity is one row of cells.
        /// </summary>
        void OnPromptBtnClicked()
        {
            InvokeOnUseProp();

            AnalyzeData.UseHint();
            if (curAnswer != controller.NextAnswer)
            {
                curAnswerIndex = 0;
                curAnswer = controller.NextAnswer;
                if (promptList == null)
                    promptList = new List<Cell>(ConfigData.MAX_ROW_CELL_COUNT_I);
                else
                    promptList.Clear();
            }
            StartCoroutine(PromptTask());
        }

        private WordAnswer curAnswer;
        private int curAnswerIndex;
        private List<Cell> promptList = null;

        /// <summary>
        /// Input is blocked by the transparent shadow while one letter is revealed. The cell is the
        /// word's start offset by curAnswerIndex along its orientation; for example, a Left word
        /// starting at PosX 5 with index 2 targets column 3.
        /// </summary>
        private IEnumerator PromptTask()
        {
            
            UiController.Instance.SetTransparentShadowActive(true);
           
            int promptPosX = curAnswer.PosX;
            int promptPosY = curAnswer.PosY;
            switch (curAnswer.Orientation)
            {
                case WordOrientation.Right:
                    promptPosX = curAnswer.PosX + curAnswerIndex;
                    break;
                case WordOrientation.Up:
                    promptPosY = curAnswer.PosY + curAnswerIndex;
                    break;
                case WordOrientation.Left:
                    promptPosX = curAnswer.PosX - curAnswerIndex;
                    break;
                case WordOrientation.Down:
                    promptPosY = curAnswer.PosY - curAnswerIndex;
                    break;
            }

           
            // The trail effect is parented to the hint button, lifted 65 units, and moved to the
            // target cell over 0.3 seconds. The wait below matches that, so the letter appears
            // when the trail arrives.
            GameObject promptEffect = ResourcesManager.Instance.LoadPrefab("Effect/PromptTrail", null, true);
            UGUIUtility.SetCusParent(promptEffect.transform, GetPropItem(ConfigData.HINT_ID).RectTrans, false, false, false);
            promptEffect.transform.localPosition += new Vector3(0f, 65f, 0f);
            promptEffect.transform.DOMove(controller.GetCellPosition(promptPosX, promptPosY), 0.3f);
            yield return new WaitForSeconds(0.3f);
            AudioManager.Instance.PlaySound(AudioName.hint);
            promptList.Add(controller.SetPromptActive(promptPosX, promptPosY, true));
            curAnswerIndex++;
            // Once every letter is revealed, the cells are submitted as a found answer after a 0.2
            // second pause. Left and Right words are passed as horizontal.
            if (curAnswerIndex == curAnswer.Answer.Length)
            {
                yield return new WaitForSeconds(0.2f);
                controller.HandleAnswer(curAnswer.Orientation == WordOrientation.Left ||
                                        curAnswer.Orientation == WordOrientation.Right,
                    promptList, curAnswer.Answer);
                // Progress is reset here as well as in SetPromptState, so the next hint click
                // starts a fresh word.
                promptList.Clear();
                curAnswerIndex = 0;
            }

        
            UiController.Instance.SetTransparentShadowActive(false);
        }

        /// <summary>
        /// Runs on each answer-eliminated event and does nothing if no letters have been revealed.
        /// A null answer re-applies the markers on the revealed cells. A different answer removes
        /// them, and either non-null case then resets hint progress.
        /// </summary>
        public void SetPromptState(string InAnswer, IList<Cell> InWordCells)
        {
            if (curAnswerIndex == 0)
                return;
            if (InAnswer == null)
            {
                for (int i = 0; i < curAnswerIndex; i++)
                {
                    promptList[i].SetPromptActive(true);
                }

            }
            else
            {
                if (InAnswer != curAnswer.Answer)
                {
                    for (int i = 0; i < curAnswerIndex; i++)
                    {
                        promptList[i].SetPromptActive(false);
                    }
                }

                promptList.Clear();
                curAnswerIndex = 0;
            }
        }

        /// <summary>
        /// Used before swap and shuffle, which move letters, so markers on the old cells are
        /// switched off and the next hint starts again from the first letter.
        /// </summary>
        void ClearPromptState()
        {
            if (curAnswerIndex == 0)
                return;
            for (int i = 0; i < curAnswerIndex; i++)
            {
                promptList[i].SetPromptActive(false);
            }

            promptList.Clear();
            curAnswerIndex = 0;
        }

        #endregion

        #region 随机事件

        /// <summary>
        /// The transparent shadow is raised here and hint progress is cleared before the
        /// controller's Shuffle coroutine starts.
        /// </summary>
        public void OnShuffleBtnClicked()
        {
            InvokeOnUseProp();
            AnalyzeData.UseShuffle();
            UiController.Instance.SetTransparentShadowActive(true);
            ClearPromptState();
            StartCoroutine(controller.Shuffle());
        }

        #endregion

        #region 游戏操作

        /// <summary>
        /// 词穷状态
        /// </summary>
        public bool OnAnswerEliminatedState { private set; get; }

        /// <summary>
        /// InContinueTime is the current streak. For example, 2 gives index 0 (Good), 4 gives index
        /// 2 (Awesome), and 7 or more clamps to 5 (Incredible); below 2 nothing shows. The flag
        /// stays true until the 2 second timer hides the word.
        /// </summary>
        public void OnAnswerEliminated(int InContinueTime)
        {
            int index = InContinueTime - StartInterjectionIndex;
            if (index > -1)
            {
                OnAnswerEliminatedState = true;
                index = index > EndInterjectionIndex
                    ? EndInterjectionIndex
                    : index;
                interjection[index].SetActive(true);
                new TimerTrigger(2f, () =>
                {
                    // A destroyed Unity object compares equal to null, so deactivation is skipped
                    // if the interjection was destroyed before the timer fired.
                    if (interjection[index] != null)
                        interjection[index].SetActive(false);
                    OnAnswerEliminatedState = false;
                }, this).Run();
            }
        }

        private void OnAnswerFind(string InAnswer, IList<Cell> InWordCells)
        {
            // AddAnswer can return null, and then neither the letter flight nor the fade-in runs.
            TextBgAdapter answerBgAdapter = uiAnswer.AddAnswer(InAnswer);
            if (answerBgAdapter != null)
            {
                controller.PlayWordFlyAnim(InWordCells, answerBgAdapter.transform, 20f, WORD_FLY_ANIM_TIME, Ease.OutCubic);
                answerBgAdapter.DoFadeShow();
            }
        }

        /// <summary>
        /// 选中文字的显示
        /// </summary>
        /// <param name="InChs">选中的文字</param>
        /// <param name="InIsMouseUp">鼠标是否抬起</param>
        /// <param name="InIsAnswer">是否是正确的单词</param>
        public void OnSelectChar(string InChs, bool InIsMouseUp, bool InIsAnswer)
        {
            // On release, a correct answer or a selection shorter than 2 characters clears the bar
            // at once. Any other selection plays the bar's animation and clears it after 0.7
            // seconds.
            if (InIsMouseUp)
            {
                if (InIsAnswer || InChs.Length < 2)
                {             
                    selectText.text = string.Empty;
                    selectRectTrans.sizeDelta = Vector2.zero;
                }
                else
                {
                    selectAnim.Play();
                    new TimerTrigger(0.7f, () =>
                    {
                        selectText.text = string.Empty;
                        selectRectTrans.sizeDelta = Vector2.zero;
                    }, this).Run();
                }
            }
            else
            {              
                int len = InChs.Length;
                selectText.text = InChs;
                // The width grows 30 units per character plus 20 of padding, so 4 letters gives a
                // 140 by 60 bar.
                selectRectTrans.sizeDelta = new Vector2(len * 30 + 20, 60);           
            }
        }
        #endregion

        #region 额外字组相关

        public void SetExtraActive(bool InActive)
        {
            if (extraGameObj.activeSelf != InActive)
                extraGameObj.SetActive(InActive);
        }

        private void OnExtraRewardIdChanged(object InOldValue, object InCurValue)
        {
            ExtraWordCfg = GetExtraWordConfig((int)InCurValue);
            UpdateExtraWordImg();
        }



        /// <summary>
        /// Returns early while a reward payout is pending. Reward eligibility is decided now, but
        /// the fill and animator trigger are applied only after the letter flight time when
        /// InPlayAnim is set. For example, count 30 with MinWordNum 10 and WordNum 20 gives 20
        /// &gt;= 20, so the meter fills and a reward is paid.
        /// </summary>
        public void UpdateExtraWordImg(bool InPlayAnim = false)
        {
            if (mIsUpdatingExtraWordImg)
                return;

            bool canGetExtraReward = extraWordCount - ExtraWordCfg.MinWordNum >= ExtraWordCfg.WordNum;
            new TimerTrigger(InPlayAnim ? EXTRA_FLY_ANIM_TIME : 0f, () =>
            {
                if (canGetExtraReward)
                {
                    extraImg.fillAmount = 1f;
                    if(InPlayAnim)
                        extraAnim.SetTrigger("full");
                }
                else
                {
                    extraImg.fillAmount = (extraWordCount - ExtraWordCfg.MinWordNum) / ExtraWordCfg.WordNum;
                    if (InPlayAnim)
                        extraAnim.SetTrigger("add");
                }
            }, null).Run();

            if (canGetExtraReward)
            {
                // The flag makes any nested call return early, including the one from
                // OnExtraRewardIdChanged when the id advances. The timer clears it and calls
                // again, so the meter shows the new tier and can pay another reward if the count
                // already covers it.
                mIsUpdatingExtraWordImg = true;
                int gold = ExtraWordCfg.Gold;
                DataManager.Player.ClearExtraWord();
                DataManager.Player.OnSyncOne(SyncResType.EXTRA_REWARD_ID, ExtraWordCfg.Id + 1);
                // The gold was read above: the reward id change swaps in the next tier's config
                // before the timer fires.
                new TimerTrigger(2.67f, () =>
                {
                    UiController.Instance.FlyGold(
                        extraImg.transform.position,
                        gold,
                        PropFrom.ExtraWord, false);

                    mIsUpdatingExtraWordImg = false;
                    UpdateExtraWordImg();
                }, this).Run();             
            }
        }

        public void ShowExtraRepeatAnim()
        {
            extraAnim.SetTrigger("repeat");
        }

        /// <summary>
        /// The count is raised and stored before the meter update so eligibility sees the new word.
        /// The letters fly over EXTRA_FLY_ANIM_TIME, the same delay UpdateExtraWordImg(true) waits
        /// before changing the fill.
        /// </summary>
        public void OnExtraWordFound(string InExtraWord, IList<Cell> InAnswerCells)
        {
            extraWordCount++;
            DataManager.Player.AddExtraWord(InExtraWord);
            UpdateExtraWordImg(true);
            DataManager.Player.OnSyncOne(SyncResType.EXTRA_WORD_COUNT, extraWordCount);
            controller.PlayWordFlyAnim(InAnswerCells, extraGameObj.transform, 10f, EXTRA_FLY_ANIM_TIME, Ease.InCubic);
        }
        #endregion

        #region Toast相关

        private Tweener toastTweener = null;

        /// <summary>
        /// A toast still playing is completed first, so its alpha snaps to the end value before the
        /// new one starts. Each toast fades the canvas from 1 to 0 over 2.2 seconds, and a null
        /// InParams is passed as a one-element array holding null.
        /// </summary>
        public void ShowToast(int InId, string InParams = null)
        {
            if (toastTweener != null && toastTweener.IsActive() && toastTweener.IsPlaying())
                toastTweener.Complete();

            toastText.UpdateText(InId, new string[] { InParams });
            toastTweener = DOTween.To((InAlpha) =>
            {
                toastCanvas.alpha = InAlpha;
            }, 1f, 0f, 2.2f);
        }

        #endregion

        /// <summary>
        /// 调试用重玩方法
        /// </summary>
        public void RestartLevel()
        {
            // The out-of-words panel is closed after the restart so it does not stay over the new
            // level.
            Log.Info("Restart level");
            sceneController.RestartLevel();
            UiController.Instance.CloseUI(UiName.UI_OUT_OF_WORD_S,true);
        }

        public void UseSwapProp()
        {
            Log.Info("use prop");
            // Acts on the entry registered under ConfigData.SHUFFLE_ID.
            propDict[ConfigData.SHUFFLE_ID].UseProp();
        }

        public void GameSucceed()
        {
            // Speed is set back to 1 because ResetSucceedAnimation leaves it at 0.
            succeedAnimState.speed = 1;
            succeedAnimation.Play();
            uiAnswer.SetAnswersNormalState();
        }

        public void ResetSucceedAnimation()
        {
            // Rewinds to the first frame and plays at speed 0, holding the clip's first pose until
            // GameSucceed runs it.
            succeedAnimState.normalizedTime = 0;
            succeedAnimState.speed = 0;
            succeedAnimation.Play();
        }

        /// <summary>
        /// Listeners run at the start of the hint, shuffle and swap click handlers.
        /// </summary>
        public void RegisterUsePropAction(Action InAction)
        {
            onUseProp += InAction;
        }

        public void UnRegisterUsePropAction(Action InAction)
        {
            onUseProp -= InAction;
        }

        private Action onUseProp;

        private void InvokeOnUseProp()
        {
            if (onUseProp != null)
                onUseProp();
        }


        /// <summary>
        /// Set while a tier reward waits on its 2.67 second timer. It blocks every
        /// UpdateExtraWordImg call during that time.
        /// </summary>
        private bool mIsUpdatingExtraWordImg = false;

        /// <summary>
        /// Duration and drop distance of the level-start title's exit in PlayStartAnim.
        /// </summary>
        private const float START_MOVE_END_TIME = 0.4f;
        private const float START_MOVE_END_DISY = 80f;
    }
}
