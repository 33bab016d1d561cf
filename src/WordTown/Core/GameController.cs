/*
 * Runs one level of a letter-grid word game, keeping every letter cell in a column-by-row array
 * where row 0 is the bottom and each column is stacked from row 0 upward with no gaps. Init builds
 * the grid from level data and searches for a findable answer. A drag from OnMouseDown through
 * OnMouseHover to OnMouseUp builds a straight-line selection and checks it against the remaining
 * answers, already-found extra words and the lexicon. A matched answer is erased by HandleAnswer,
 * which drops the cells above it, closes empty columns toward the middle and either ends the level
 * or searches again. Shuffle and the two-click swap both rearrange the grid and then search for an
 * answer again.
 */
using DG.Tweening;
using Framework.Audio;
using Framework.Timer;
using Framework.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ThirdParty.Debug;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Data;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.SceneController;
using WordTown.UI;
using WordTown.UIController;

namespace WordTown.Core {
   public class GameController : MonoBehaviour {
      /// <summary>
      /// True from OnMouseDown until Update sees the release or a second touch and calls OnMouseUp.
      /// </summary>
      public bool IsMouseDown { get; private set; }

      /// <summary>
      /// Set to false by SwitchSwapState and back to true by Reset, Shuffle and the end of a
      /// completed swap.
      /// </summary>
      public bool IsSwapOff { get; private set; }

      /// <summary>
      /// A remaining answer that can currently be read in a straight line on the grid, with its
      /// start cell and direction, or null while none is found.
      /// </summary>
      public WordAnswer NextAnswer { get; private set; }

      /// <summary>
      /// Set when Shuffle starts and cleared by InitMap, so it is false again once the rebuilt grid
      /// is laid out.
      /// </summary>
      public bool IsShufflePlaying { get; private set; }

      /// <summary>
      /// Longest run of consecutive correct answers in this level, passed to the scene controller
      /// on success.
      /// </summary>
      public int MaxContinueTime { get; private set; }

      /// <summary>
      /// Counts every release that selected three or more cells, whatever the result.
      /// </summary>
      public int EliminateTime { get; private set; }

      /// <summary>
      /// Extra words found through the lexicon during this level; repeats of already-found words
      /// are not counted.
      /// </summary>
      public int ExtraWordCount { get; private set; }

      /// <summary>
      /// Duration of each cell's drop in the start animation and of the animated shadow fade-in.
      /// </summary>
      public float ANIM_TIME_F = 0.5f;

      public Ease ANIM_EASE = Ease.Linear;

      /// <summary>
      /// Delay between cells within a row, and the per-column unit used to stagger rows in
      /// PlayStartAnim.
      /// </summary>
      public float COLUMN_TIME_F = 0.02f;

      /// <summary>
      /// Base delay between starting one row's drop and the next.
      /// </summary>
      public float ROW_TIME_F = 0.05f;

      /// <summary>
      /// Amplitude and period passed with ANIM_EASE to the drop tween; they only affect eases that
      /// use them.
      /// </summary>
      public float EASE_AMPLITUDE_F = 0.02f;

      public float EASE_PERIOD_F = 1.1f;

      /// <summary>
      /// Shadow images indexed by column, placed under each column's bottom cell.
      /// </summary>
      public Image[] CellShadows;

      /// <summary>
      /// Handlers are dropped by Reset, so anything registered before Init will not be called.
      /// </summary>
      public void RegisterAnswerEliminatedAction(Action<string, IList<Cell>> InAction) {
         this.onAnswerEliminated += InAction;
      }

      public void UnRegisterAnswerEliminatedAction(Action<string, IList<Cell>> InAction) {
         this.onAnswerEliminated -= InAction;
      }

      /// <summary>
      /// Must run before Init, because Reset and InitMap use the array, lists and builder created
      /// here; cellRoot becomes the parent of all cells and fly-letter copies.
      /// </summary>
      public void CustomStart() {
         this.trans = this.transform;
         this.cellRoot = this.trans.Find("Root").GetComponent<RectTransform>();
         // Twice the top anchor's height is the offset cells are spawned above their slot and then
         // dropped from.
         this.oriPosY = this.trans.Find("Anchor/Top").localPosition.y * 2f;
         this.selectedList = new List<Cell>(ConfigData.MAX_ROW_CELL_COUNT_I);
         this.cellArray = new Cell[ConfigData.MAX_COLUMN_CELL_COUNT_I, ConfigData.MAX_ROW_CELL_COUNT_I];
         this.answerList = new List<string>(12);
         this.foundExtraList = new List<string>(12);
         this.selectChar = new StringBuilder(ConfigData.MAX_ROW_CELL_COUNT_I);
      }

      /// <summary>
      /// A second touch ends the drag the same way a release does.
      /// </summary>
      private void Update() {
         if (this.IsMouseDown && (Input.GetMouseButtonUp(0) || Input.touchCount > 1)) {
            this.IsMouseDown = false;
            this.OnMouseUp();
         }
      }

      /// <summary>
      /// Destroys cells immediately and clears all per-level state and counters, including the
      /// elimination handlers, unlike Shuffle which keeps answers, extra words and counters.
      /// </summary>
      private void Reset() {
         this.HideShadows();
         this.mapSizeConfig = null;
         for (int i = 0; i < this.cellArray.GetLength(0); i++) {
            for (int j = 0; j < this.cellArray.GetLength(1); j++) {
               if (null != this.cellArray[i, j]) {
                  UnityEngine.Object.DestroyImmediate(this.cellArray[i, j].gameObject);
                  this.cellArray[i, j] = null;
               }
            }
         }
         if (this.selectedList.Count != 0) {
            this.selectedList.Clear();
         }
         if (this.answerList.Count != 0) {
            this.answerList.Clear();
         }
         if (this.foundExtraList.Count != 0) {
            this.foundExtraList.Clear();
         }
         this.NextAnswer = null;
         this.IsMouseDown = false;
         this.IsSwapOff = true;
         this.continueTime = 0;
         this.continueWrongTimes = 0;
         this.onAnswerEliminated= null;
         this.EliminateTime = 0;
         this.MaxContinueTime = 0;
         this.ExtraWordCount = 0;
      }

      /// <summary>
      /// Runs Reset first, so it can be called again for a new level; the found-extra list is
      /// replaced by the one stored in the level's local data, not copied into the existing list.
      /// </summary>
      public void Init(GameSceneController InSceneController, UiGame InUiGame) {
         this.Reset();
         this.sceneController = InSceneController;
         LevelData data = InSceneController.Data;
         this.uiGame = InUiGame;
         this.levelId = data.LevelId;
         Log.Info("Entry " + this.levelId.ToString());
         this.answerList.AddRange(data.Answer);
         this.foundExtraList = data.LocalData.GetExtraWordList();
         this.InitMap(data.MapCells.Map);
      }

      /// <summary>
      /// Returns fixed grid slots in the listed order; an entry is null if that slot is empty.
      /// </summary>
      public List<Cell> GetAppleCell() {
         return new List<Cell>(5) {
            this.cellArray[0, 0],
            this.cellArray[1, 0],
            this.cellArray[2, 0],
            this.cellArray[3, 0],
            this.cellArray[4, 0]
         };
      }

      /// <summary>
      /// Returns column 1 from row 5 down to row 0; entries are null where the column is shorter.
      /// </summary>
      public List<Cell> GetPearCell() {
         return new List<Cell>(6) {
            this.cellArray[1, 5],
            this.cellArray[1, 4],
            this.cellArray[1, 3],
            this.cellArray[1, 2],
            this.cellArray[1, 1],
            this.cellArray[1, 0]
         };
      }

      /// <summary>
      /// Returns row 0 from column 5 down to column 0; entries are null where a column is empty.
      /// </summary>
      public List<Cell> GetBreathCell() {
         return new List<Cell>(6) {
            this.cellArray[5, 0],
            this.cellArray[4, 0],
            this.cellArray[3, 0],
            this.cellArray[2, 0],
            this.cellArray[1, 0],
            this.cellArray[0, 0]
         };
      }

      /// <summary>
      /// Returns column 1, rows 0 to 2, bottom to top.
      /// </summary>
      public List<Cell> GetAirCell() {
         return new List<Cell>(3) {
            this.cellArray[1, 0],
            this.cellArray[1, 1],
            this.cellArray[1, 2]
         };
      }

      /// <summary>
      /// Places one cell per map element, offset upward by oriPosY so the start animation can drop
      /// it into place, then computes the middle column and searches for a findable answer (which
      /// may start a shuffle).
      /// </summary>
      private void InitMap(MapData InMapData) {
         this.mapSizeConfig = InMapData.GetMapConfig();
         Vector3 localScale = new Vector3(this.mapSizeConfig.CellScale, this.mapSizeConfig.CellScale, this.mapSizeConfig.CellScale);
         int count = InMapData.MapEleList.Count;
         for (int i = 0; i < count; i++) {
            ElementData elementData = InMapData.MapEleList[i];
            // The element's X picks a column position and its Y picks a row position.
            float x = this.mapSizeConfig.ColumnPosArray[elementData.X];
            float y = this.mapSizeConfig.RowPosArray[elementData.Y];
            GameObject go = Singleton<ResourcesManager>.Instance.LoadPrefab("Game/Prefabs/Cell", null, true);
            Cell cell = go.GetComponent<Cell>();
            cell.Init(this, elementData);
            this.cellArray[elementData.X, elementData.Y] = cell;
            UGUIUtility.SetCusParent(go.transform, this.cellRoot, new Vector3(x, y + this.oriPosY), localScale);
         }
         // Gives each cell a sibling index equal to its row, so drawing order follows rows rather
         // than load order.
         for (int j = 0; j < this.cellArray.GetLength(0); j++) {
            for (int k = 0; k < this.cellArray.GetLength(1); k++) {
               if (null != this.cellArray[j, k]) {
                  this.cellArray[j, k].RectTrans.SetSiblingIndex(k);
               }
            }
         }
         // Middle column used by RemoveEmptyColumn: for LastColumn 7 this is 3, for LastColumn 6
         // it is 3 - 1 = 2.
         this.middleX = InMapData.LastColumn / 2 - ((InMapData.LastColumn % 2 == 0) ? 1 : 0);
         this.IsShufflePlaying = false;
         this.FindNextAnswer();
      }

      /// <summary>
      /// Starts each row's drop in turn from the bottom, staggering rows so later rows start after
      /// the earlier rows' cells, then shows the theme; the level-entry record is skipped when
      /// called after a shuffle.
      /// </summary>
      public IEnumerator PlayStartAnim(bool InIsShuffle) {
         MonoSingleton<UiController>.Instance.SetTransparentShadowActive(true);
         MonoSingleton<UiController>.Instance.CloseUI("OutOfWord", true);
         int firstCellIndex = 0;
         int row = 0;
         int nextFirstCellIndex;
         while (row < ConfigData.MAX_ROW_CELL_COUNT_I) {
            this.StartCoroutine(this.PlayStartRowAnim(row));
            firstCellIndex = this.GetFirstCellIndexInRow(row);
            nextFirstCellIndex = this.GetFirstCellIndexInRow(row + 1);
            // Stops at the first row with no cells; because columns are stacked, no higher row has
            // cells either.
            if (nextFirstCellIndex == -1) {
               break;
            }
            // If the next row starts further right, wait longer: with first indices 0 and 4 the
            // wait is ROW_TIME_F + (4 / 2 + 1) * COLUMN_TIME_F = ROW_TIME_F + 3 columns.
            int indexDistance = nextFirstCellIndex - firstCellIndex;
            float waitTime = this.ROW_TIME_F;
            if (indexDistance > 0) {
               waitTime += (indexDistance / 2 + 1) * this.COLUMN_TIME_F;
            }
            yield return new WaitForSeconds(waitTime);
            row++;
         }
         // Waits for the last started row to finish dropping before showing the theme and lowering
         // the transparent shadow.
         yield return new WaitForSeconds(ConfigData.ANIM_TIME_F + (firstCellIndex / 2 + 1) * this.COLUMN_TIME_F);
         this.uiGame.ShowTheme();
         MonoSingleton<UiController>.Instance.SetTransparentShadowActive(false);
         if (!InIsShuffle) {
            LevelData.AnalyzeData.EntryLevel();
         }
      }

      /// <summary>
      /// Tweens each cell in the row down by oriPosY back to its slot, playing a sound when each
      /// lands; bottom-row cells also fade in their column shadow.
      /// </summary>
      private IEnumerator PlayStartRowAnim(int InRowIndex) {
         int cellCount = 0;
         for (int i = 0; i < this.cellArray.GetLength(0); i++) {
            if (null != this.cellArray[i, InRowIndex]) {
               cellCount++;
               Transform cellTrans = this.cellArray[i, InRowIndex].transform;
               cellTrans.DOLocalMoveY(cellTrans.localPosition.y - this.oriPosY, this.ANIM_TIME_F, false).SetEase(this.ANIM_EASE, this.EASE_AMPLITUDE_F, this.EASE_PERIOD_F).OnComplete(delegate {
                  MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.word_down);
               });
               if (InRowIndex == 0) {
                  this.ShowCellShadow(i, true);
               }
               // Pauses after the first and second cells and then after every even-numbered one:
               // counts 1, 2, 4, 6 wait while 3 and 5 start together with the next cell.
               if (cellCount <= 2 || cellCount % 2 == 0) {
                  yield return new WaitForSeconds(this.COLUMN_TIME_F);
               }
            }
         }
      }

      /// <summary>
      /// Returns the lowest column index that has a cell in the row, or -1 when the row is past the
      /// grid or empty.
      /// </summary>
      private int GetFirstCellIndexInRow(int InRowIndex) {
         if (InRowIndex >= ConfigData.MAX_ROW_CELL_COUNT_I) {
            return -1;
         }
         for (int i = 0; i < this.cellArray.GetLength(0); i++) {
            if (this.cellArray[i, InRowIndex] != null) {
               return i;
            }
         }
         return -1;
      }

      /// <summary>
      /// Keeps only answers whose first letter matches the cell, then tries reading each candidate
      /// rightward, upward, leftward and downward from the cell, returning the first match in that
      /// order of directions and candidates.
      /// </summary>
      private WordAnswer GetNextAnswer(int InX, int InY) {
         if (null == this.cellArray[InX, InY]) {
            return null;
         }
         int count = this.answerList.Count;
         List<string> candidates = new List<string>(count);
         for (int i = 0; i < count; i++) {
            if (this.cellArray[InX, InY].Character == this.answerList[i][0]) {
               candidates.Add(this.answerList[i]);
            }
         }
         count = candidates.Count;
         if (count == 0) {
            return null;
         }
         int x = InX;
         int y = InY;
         WordAnswer wordAnswer = new WordAnswer();
         wordAnswer.PosX = InX;
         wordAnswer.PosY = InY;
         for (int j = 0; j < count; j++) {
            int length = candidates[j].Length;
            bool matched = true;
            x = InX;
            for (int k = 0; k < length; k++) {
               // A candidate fails as soon as the read runs off the grid, hits an empty slot or
               // meets a different letter; x advances one column per letter.
               if (x >= ConfigData.MAX_COLUMN_CELL_COUNT_I || null == this.cellArray[x, y] || this.cellArray[x, y].Character != candidates[j][k]) {
                  matched = false;
                  break;
               }
               x++;
            }
            if (matched) {
               wordAnswer.Orientation = WordOrientation.Right;
               wordAnswer.Answer = candidates[j];
               return wordAnswer;
            }
         }
         x = InX;
         for (int l = 0; l < count; l++) {
            int length = candidates[l].Length;
            bool matched = true;
            y = InY;
            for (int m = 0; m < length; m++) {
               if (y >= ConfigData.MAX_ROW_CELL_COUNT_I || null == this.cellArray[x, y] || this.cellArray[x, y].Character != candidates[l][m]) {
                  matched = false;
                  break;
               }
               y++;
            }
            if (matched) {
               wordAnswer.Orientation = WordOrientation.Up;
               wordAnswer.Answer = candidates[l];
               return wordAnswer;
            }
         }
         y = InY;
         for (int n = 0; n < count; n++) {
            int length = candidates[n].Length;
            bool matched = true;
            x = InX;
            for (int o = 0; o < length; o++) {
               if (x < 0 || null == this.cellArray[x, y] || this.cellArray[x, y].Character != candidates[n][o]) {
                  matched = false;
                  break;
               }
               x--;
            }
            if (matched) {
               wordAnswer.Orientation = WordOrientation.Left;
               wordAnswer.Answer = candidates[n];
               return wordAnswer;
            }
         }
         x = InX;
         for (int p = 0; p < count; p++) {
            int length = candidates[p].Length;
            bool matched = true;
            y = InY;
            for (int q = 0; q < length; q++) {
               if (y < 0 || this.cellArray[x, y].Character != candidates[p][q]) {
                  matched = false;
                  break;
               }
               y--;
            }
            if (matched) {
               wordAnswer.Orientation = WordOrientation.Down;
               wordAnswer.Answer = candidates[p];
               return wordAnswer;
            }
         }
         return null;
      }

      /// <summary>
      /// Scans columns left to right and each column bottom to top, stopping a column at its first
      /// empty slot since cells are stacked; when no answer can be read anywhere, a shuffle
      /// coroutine is started.
      /// </summary>
      private void FindNextAnswer() {
         this.NextAnswer = null;
         for (int i = 0; i < this.cellArray.GetLength(0); i++) {
            for (int j = 0; j < this.cellArray.GetLength(1); j++) {
               if (this.cellArray[i, j] == null) {
                  break;
               }
               this.NextAnswer = this.GetNextAnswer(i, j);
               if (this.NextAnswer != null) {
                  break;
               }
            }
            if (this.NextAnswer != null) {
               break;
            }
         }
         if (this.NextAnswer == null) {
            Log.Error("Can not find next answer!");
            this.StartCoroutine(this.Shuffle());
         }
      }

      /// <summary>
      /// Turns the hint marker on or off for a cell and returns it, or returns null for an empty
      /// slot.
      /// </summary>
      public Cell SetPromptActive(int InX, int InY, bool InActive) {
         if (null == this.cellArray[InX, InY]) {
            return null;
         }
         this.cellArray[InX, InY].SetPromptActive(InActive);
         return this.cellArray[InX, InY];
      }

      public void SwitchSwapState() {
         this.IsSwapOff = false;
      }

      /// <summary>
      /// Shakes every cell, then throws each one off the bottom of the screen, and rebuilds the
      /// grid from the level data after giving it the remaining answers; answers, extra words and
      /// counters are kept, and the start animation runs without recording a new level entry.
      /// </summary>
      public IEnumerator Shuffle() {
         this.IsShufflePlaying = true;
         MonoSingleton<UiController>.Instance.SetTransparentShadowActive(true);
         MonoSingleton<UiController>.Instance.CloseUI("OutOfWord", true);
         // Walks rows from 11 down to 0 so the top rows are handled first.
         for (int i = 11; i > -1; i--) {
            for (int j = 0; j < this.cellArray.GetLength(0); j++) {
               if (null != this.cellArray[j, i]) {
                  RectTransform rectTrans = this.cellArray[j, i].RectTrans;
                  rectTrans.DOShakeRotation(ConfigData.SHAKE_TIME_F, ConfigData.SHAKE_STRENGTH, 10, 90f, true);
               }
            }
         }
         yield return new WaitForSeconds(ConfigData.SHUFFLE_WAIT_TIME_F);
         MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.shuffle);
         this.HideShadows();
         for (int k = 11; k > -1; k--) {
            for (int j = 0; j < this.cellArray.GetLength(0); j++) {
               if (null != this.cellArray[j, k]) {
                  RectTransform rectTrans = this.cellArray[j, k].RectTrans;
                  // Each cell jumps to a random nearby point, then falls below the screen and is
                  // destroyed when that fall ends, well after the array reference is cleared
                  // below.
                  rectTrans.DOLocalJump(new Vector3(rectTrans.localPosition.x + UnityEngine.Random.Range(ConfigData.JUMP_MIN_X_F, ConfigData.JUMP_MAX_X_F), rectTrans.localPosition.y + UnityEngine.Random.Range(ConfigData.JUMP_MIN_Y_F, ConfigData.JUMP_MAX_Y_F)), ConfigData.JUMP_POWER_F, 1, ConfigData.JUMP_TIME_F, false).SetEase(Ease.Linear).OnComplete(delegate {
                     rectTrans.DOLocalMoveY(this.trans.localPosition.y - GameManager.RealScreenHeight, ConfigData.DOWN_TIME_F, false).SetEase(Ease.Linear).OnComplete(delegate {
                        UnityEngine.Object.Destroy(rectTrans.gameObject);
                     });
                  });
                  rectTrans.DOLocalRotate(ConfigData.SHUFFLE_ROTATE, ConfigData.JUMP_TIME_F + ConfigData.DOWN_TIME_F, RotateMode.FastBeyond360);
                  // Per-cell and per-row pauses are only inserted when the configured delay is
                  // above zero.
                  if (ConfigData.SHUFFLE_COLUMN_TIME_F > float.Epsilon) {
                     yield return new WaitForSeconds(ConfigData.SHUFFLE_COLUMN_TIME_F);
                  }
               }
            }
            if (ConfigData.SHUFFLE_ROW_TIME_F > float.Epsilon) {
               yield return new WaitForSeconds(ConfigData.SHUFFLE_ROW_TIME_F);
            }
         }
         this.mapSizeConfig = null;
         // Only the references are cleared here; the cell objects are destroyed later by their
         // tween callbacks.
         for (int i = 0; i < this.cellArray.GetLength(0); i++) {
            for (int j = 0; j < this.cellArray.GetLength(1); j++) {
               if (null != this.cellArray[i, j]) {
                  this.cellArray[i, j] = null;
               }
            }
         }
         if (this.selectedList.Count != 0) {
            this.selectedList.Clear();
         }
         this.NextAnswer = null;
         this.IsMouseDown = false;
         this.IsSwapOff = true;
         this.sceneController.Data.UpdateLevel(this.answerList);
         this.InitMap(this.sceneController.Data.MapCells.Map);
         this.StartCoroutine(this.PlayStartAnim(true));
      }

      /// <summary>
      /// First click marks the cell for swapping; clicking it again cancels; clicking a different
      /// cell swaps the two cells' array slots and coordinates, tweens them into each other's
      /// positions over 0.3 s, then searches again for an answer.
      /// </summary>
      public void OnMouseClicked(Cell InCell) {
         if (null == this.swapCell) {
            this.swapCellGameObj = Resources.Load<GameObject>("Effect/SelectWord");
            this.swapCellGameObj = UnityEngine.Object.Instantiate<GameObject>(this.swapCellGameObj);
            UGUIUtility.SetCusParent(this.swapCellGameObj.transform, InCell.RectTrans, false, false, false);
            InCell.SetHoverState(true);
            this.swapCell = InCell;
            return;
         }
         if (this.swapCell.Equals(InCell)) {
            UnityEngine.Object.DestroyImmediate(this.swapCellGameObj);
            this.swapCell.CancelSelect();
            this.swapCell = null;
            return;
         }
         MonoSingleton<UiController>.Instance.SetTransparentShadowActive(true);
         UnityEngine.Object.DestroyImmediate(this.swapCellGameObj);
         InCell.SetHoverState(true);
         Vector3 swapCellPosition = this.swapCell.RectTrans.localPosition;
         Vector3 clickedCellPosition = InCell.RectTrans.localPosition;
         // The array slots and the stored PosX/PosY are exchanged before the tweens start, so the
         // grid is already in its new state while the cells are moving.
         this.cellArray[this.swapCell.PosX, this.swapCell.PosY] = InCell;
         this.cellArray[InCell.PosX, InCell.PosY] = this.swapCell;
         int posX = this.swapCell.PosX;
         int posY = this.swapCell.PosY;
         this.swapCell.PosX = InCell.PosX;
         this.swapCell.PosY = InCell.PosY;
         InCell.PosX = posX;
         InCell.PosY = posY;
         this.swapCell.CancelSelect();
         InCell.CancelSelect();
         this.swapCell.RectTrans.DOLocalMove(clickedCellPosition, 0.3f, false);
         // The completion callback of the second tween finishes the swap: it searches again, adds
         // short-lived effects on both cells, clears the pending cell and lowers the transparent
         // shadow.
         InCell.RectTrans.DOLocalMove(swapCellPosition, 0.3f, false).OnComplete(delegate {
            this.FindNextAnswer();
            GameObject swapEffectPrefab = Resources.Load<GameObject>("Effect/SwapWord");
            GameObject swapCellEffect = UnityEngine.Object.Instantiate<GameObject>(swapEffectPrefab);
            UGUIUtility.SetCusParent(swapCellEffect.transform, this.swapCell.RectTrans, 0);
            GameObject clickedCellEffect = UnityEngine.Object.Instantiate<GameObject>(swapEffectPrefab);
            UGUIUtility.SetCusParent(clickedCellEffect.transform, InCell.RectTrans, 0);
            UnityEngine.Object.Destroy(swapCellEffect, 0.8f);
            UnityEngine.Object.Destroy(clickedCellEffect, 0.8f);
            this.swapCell = null;
            this.IsSwapOff = true;
            this.uiGame.SwapFinished();
            MonoSingleton<UiController>.Instance.SetTransparentShadowActive(false);
         });
      }

      /// <summary>
      /// Starts a drag with this cell as the fixed origin; every later hover rebuilds the selection
      /// from it.
      /// </summary>
      public void OnMouseDown(Cell InCell) {
         this.IsMouseDown = true;
         this.originSelectCell = InCell;
         this.selectedList.Add(InCell);
         this.selectChar.Append(InCell.Character);
         this.uiGame.OnSelectChar(this.selectChar.ToString(), false, false);
         InCell.SetHoverState(true);
         MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.word_hover_0);
      }

      /// <summary>
      /// Rebuilds the whole selection as a straight line from the origin toward the hovered cell,
      /// choosing the axis with the larger distance.
      /// </summary>
      public void OnMouseHover(Cell InMapCell) {
         int count = this.selectedList.Count;
         // The hover sound rises with the selection length, up to word_hover_8.
         AudioName audioName = AudioName.word_hover_0 + count;
         if (audioName > AudioName.word_hover_8) {
            audioName = AudioName.word_hover_8;
         }
         MonoSingleton<AudioManager>.Instance.PlaySound(audioName);
         for (int i = 0; i < count; i++) {
            this.selectedList[i].SetHoverState(false);
         }
         this.selectedList.Clear();
         this.selectChar.Remove(0, this.selectChar.Length);
         int originX = this.originSelectCell.PosX;
         int originY = this.originSelectCell.PosY;
         int hoverX = InMapCell.PosX;
         int hoverY = InMapCell.PosY;
         // A direction is -1 when the hovered cell is at or before the origin on that axis.
         int dirX = (hoverX <= originX) ? -1 : 1;
         int dirY = (hoverY <= originY) ? -1 : 1;
         // Horizontal only when the column distance is strictly larger, so ties go vertical:
         // origin (2,1) and hover (5,2) give 3 > 1, selecting columns 2 to 5 of row 1, while
         // hovering the origin itself selects just the origin.
         this.isHorizontal = (dirX * (hoverX - originX) > dirY * (hoverY - originY));
         if (this.isHorizontal) {
            if (dirX == 1) {
               // Stops at the first empty slot, so a selection never skips over a gap.
               for (int j = originX; j <= hoverX; j++) {
                  if (null == this.cellArray[j, originY]) {
                     break;
                  }
                  this.selectedList.Add(this.cellArray[j, originY]);
                  this.selectChar.Append(this.cellArray[j, originY].Character);
                  this.cellArray[j, originY].SetHoverState(true);
               }
            } else if (dirX == -1) {
               for (int k = originX; k >= hoverX; k--) {
                  if (null == this.cellArray[k, originY]) {
                     break;
                  }
                  this.selectedList.Add(this.cellArray[k, originY]);
                  this.selectChar.Append(this.cellArray[k, originY].Character);
                  this.cellArray[k, originY].SetHoverState(true);
               }
            }
         } else if (dirY == 1) {
            for (int l = originY; l <= hoverY; l++) {
               if (null == this.cellArray[originX, l]) {
                  break;
               }
               this.selectedList.Add(this.cellArray[originX, l]);
               this.selectChar.Append(this.cellArray[originX, l].Character);
               this.cellArray[originX, l].SetHoverState(true);
            }
         } else if (dirY == -1) {
            for (int m = originY; m >= hoverY; m--) {
               if (null == this.cellArray[originX, m]) {
                  break;
               }
               this.selectedList.Add(this.cellArray[originX, m]);
               this.selectChar.Append(this.cellArray[originX, m].Character);
               this.cellArray[originX, m].SetHoverState(true);
            }
         }
         this.uiGame.OnSelectChar(this.selectChar.ToString(), false, false);
      }

      /// <summary>
      /// Judges the finished drag: one cell only clears the hint; fewer than three shows a toast
      /// and shakes; three or more is checked against the remaining answers, then against found
      /// extra words, then against the lexicon; in every case the selection and letters are cleared
      /// at the end.
      /// </summary>
      public void OnMouseUp() {
         bool pass = false;
         int count = this.selectedList.Count;
         for (int i = 0; i < count; i++) {
            this.selectedList[i].SetHoverState(false);
         }
         if (count != 1) {
            if (count < 3) {
               this.uiGame.SetPromptState(null, null);
               this.uiGame.ShowToast(20008, null);
               if (this.isHorizontal) {
                  for (int j = 0; j < count; j++) {
                     this.selectedList[j].PlayAnim(Cell.CellAnim.ShakeHorizontal);
                  }
               } else {
                  for (int k = 0; k < count; k++) {
                     this.selectedList[k].PlayAnim(Cell.CellAnim.ShakeVertical);
                  }
               }
            } else {
               this.EliminateTime++;
               string word;
               // The matching answer is removed from the remaining list by this check before
               // HandleAnswer runs.
               if (this.CheckStrContainInList(this.selectedList, this.answerList, out word, true)) {
                  MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.eliminate);
                  pass = true;
                  // A correct answer extends the streak and updates the best streak: streaks of 1,
                  // 2, 3 then a wrong word give MaxContinueTime 3.
                  this.continueTime++;
                  this.continueWrongTimes = 0;
                  if (this.continueTime > this.MaxContinueTime) {
                     this.MaxContinueTime = this.continueTime;
                  }
                  this.uiGame.OnAnswerEliminated(this.continueTime);
                  this.HandleAnswer(this.isHorizontal, this.selectedList, word);
               } else {
                  this.uiGame.SetPromptState(null, null);
                  // An extra word already found is reported and shaken but still counts as a pass,
                  // without touching the streak.
                  if (this.CheckStrContainInList(this.selectedList, this.foundExtraList, out word, false)) {
                     LevelData.AnalyzeData.SlideWrongWord();
                     this.uiGame.ShowToast(20009, word);
                     MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.repeated_extra_word);
                     this.uiGame.ShowExtraRepeatAnim();
                     for (int l = 0; l < count; l++) {
                        this.selectedList[l].PlayAnim(Cell.CellAnim.ShakeExtraWord);
                     }
                     pass = true;
                  } else {
                     // Level 40000 never looks words up in the lexicon; elsewhere a lexicon word
                     // is recorded as a new extra word both here and in the level data.
                     if (this.levelId != 40000 && Singleton<DataManager>.Instance.LexiconSQLite3Operate.ValueExists("Lexicon", "Word", (word = this.selectChar.ToString()))) {
                        LevelData.AnalyzeData.SlideRightExtraWord();
                        MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.correct_word);
                        this.ExtraWordCount++;
                        this.uiGame.OnExtraWordFound(word, this.selectedList);
                        this.foundExtraList.Add(word);
                        this.sceneController.Data.FoundExtraWord(word);
                        pass = true;
                     } else {
                        LevelData.AnalyzeData.SlideWrongWord();
                        MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.error_word);
                        // A wrong word resets the streak to zero and reports it to the UI.
                        this.continueTime = 0;
                        this.uiGame.OnAnswerEliminated(this.continueTime);
                        if (this.isHorizontal) {
                           for (int k = 0; k < count; k++) {
                              this.selectedList[k].PlayAnim(Cell.CellAnim.ShakeHorizontal);
                           }
                        } else {
                           for (int m = 0; m < count; m++) {
                              this.selectedList[m].PlayAnim(Cell.CellAnim.ShakeVertical);
                           }
                        }
                     }
                  }
               }
            }
         } else {
            this.uiGame.SetPromptState(null, null);
         }
         // The UI receives the final letters together with whether the drag counted as a pass,
         // before the letters are cleared.
         this.uiGame.OnSelectChar(this.selectChar.ToString(), true, pass);
         this.selectChar.Remove(0, this.selectChar.Length);
         this.selectedList.Clear();
      }

      /// <summary>
      /// Spawns a copy of each letter at its cell and flies the copies into a row centred on the
      /// target: with 4 letters, gap 50 and target x 0, startX is 0 - 100 + 25 = -75, giving -75,
      /// -25, 25 and 75.
      /// </summary>
      public void PlayWordFlyAnim(IList<Cell> InWordCells, Transform InTarget, float InCharacterGap, float InAnimTime, Ease InEase = Ease.OutCubic) {
         int count = InWordCells.Count;
         float startX = InTarget.localPosition.x - InCharacterGap * count / 2f + InCharacterGap * 0.5f;
         for (int i = 0; i < count; i++) {
            GameObject item = Singleton<ResourcesManager>.Instance.LoadPrefab("Game/Prefabs/FlyCell", this.cellRoot, true);
            Transform itemTrans = item.transform;
            itemTrans.localPosition = InWordCells[i].RectTrans.localPosition;
            itemTrans.Find("Root/Character").GetComponent<Text>().text = InWordCells[i].Character.ToString();
            itemTrans.DOLocalMoveX(startX + InCharacterGap * i, InAnimTime, false).SetEase(InEase);
            // X moves in local space while Y moves to the target's world height.
            itemTrans.DOMoveY(InTarget.position.y, InAnimTime, false).SetEase(InEase);
            CanvasGroup canvasGroup = itemTrans.GetComponent<CanvasGroup>();
            if (null != canvasGroup) {
               itemTrans.DOScale(0.3f, InAnimTime).SetEase(InEase);
               // Fades to 0.9 over the first half of the flight, then to 0 over the second half,
               // and destroys the copy when that ends.
               canvasGroup.DOFade(0.9f, InAnimTime * 0.5f).OnComplete(delegate {
                  canvasGroup.DOFade(0f, InAnimTime * 0.5f).SetEase(InEase).OnComplete(delegate {
                     UnityEngine.Object.DestroyImmediate(itemTrans.gameObject);
                  });
               });
            } else {
               // Without a CanvasGroup the copy is destroyed when its scale tween ends.
               itemTrans.DOScale(0.3f, InAnimTime).SetEase(InEase).OnComplete(delegate {
                  UnityEngine.Object.DestroyImmediate(itemTrans.gameObject);
               });
               UnityEngine.Debug.LogError("Game/Prefabs/FlyCell need CanvasGroup");
            }
         }
      }

      /// <summary>
      /// Erases the answer cells, drops the cells above them, removes the answer, notifies
      /// handlers, refreshes shadows and closes empty columns, then ends the level or searches for
      /// the next answer.
      /// </summary>
      public void HandleAnswer(bool InIsHorizontal, IList<Cell> InAnswerCells, string InAnswerStr) {
         LevelData.AnalyzeData.SlideRightWord();
         MonoSingleton<UiController>.Instance.SetTransparentShadowActive(true);
         // The transparent shadow stays up for 0.4 s while the erase starts.
         new TimerTrigger(0.4f, delegate {
            MonoSingleton<UiController>.Instance.SetTransparentShadowActive(false);
         }, null).Run();
         int count = InAnswerCells.Count;
         if (InIsHorizontal) {
            for (int i = 0; i < count; i++) {
               int posX = InAnswerCells[i].PosX;
               int posY = InAnswerCells[i].PosY;
               InAnswerCells[i].PlayAnim(Cell.CellAnim.Erase);
               // Destruction waits 1 s so the erase animation can play; the array is updated right
               // away.
               UnityEngine.Object.Destroy(InAnswerCells[i].gameObject, 1f);
               // For a horizontal word, each cell's column shifts down one row: removing row 1
               // from rows 0 to 3 moves row 2 to 1 and row 3 to 2, and the empty slot at row 4
               // clears row 3.
               int nextY = posY + 1;
               for (; nextY < ConfigData.MAX_ROW_CELL_COUNT_I; nextY++) {
                  if (null == this.cellArray[posX, nextY]) {
                     this.cellArray[posX, nextY - 1] = null;
                     break;
                  }
                  this.cellArray[posX, nextY].PosY--;
                  this.cellArray[posX, nextY].MoveDown(this.mapSizeConfig.CellHeight);
                  this.cellArray[posX, nextY - 1] = this.cellArray[posX, nextY];
               }
               // If the column was full to the top, the loop ends without meeting an empty slot,
               // so the top row is cleared here.
               if (nextY == ConfigData.MAX_ROW_CELL_COUNT_I) {
                  this.cellArray[posX, 11] = null;
               }
            }
         } else {
            int lastIndex = count - 1;
            int posX = InAnswerCells[0].PosX;
            // A vertical word may be selected upward or downward, so the higher end is taken as
            // the top.
            int topY = (InAnswerCells[0].PosY <= InAnswerCells[lastIndex].PosY) ? InAnswerCells[lastIndex].PosY : InAnswerCells[0].PosY;
            for (int j = 0; j < count; j++) {
               InAnswerCells[j].PlayAnim(Cell.CellAnim.Erase);
               UnityEngine.Object.Destroy(InAnswerCells[j].gameObject, 1f);
            }
            // Cells above the word drop by the word's length: with rows 0 to 5 and the word in
            // rows 1 to 3, rows 4 and 5 move to 1 and 2, and rows 5, 4 and 3 are then cleared.
            float moveDistance = count * this.mapSizeConfig.CellHeight;
            int k = topY + 1;
            for (; k < ConfigData.MAX_ROW_CELL_COUNT_I; k++) {
               if (null == this.cellArray[posX, k]) {
                  break;
               }
               int targetY = k - count;
               this.cellArray[posX, k].PosY -= count;
               this.cellArray[posX, k].MoveDown(moveDistance);
               this.cellArray[posX, targetY] = this.cellArray[posX, k];
            }
            int clearY = k - 1;
            for (int l = 0; l < count; l++) {
               this.cellArray[posX, clearY] = null;
               clearY--;
            }
         }
         this.answerList.Remove(InAnswerStr);
         this.onAnswerEliminated(InAnswerStr, InAnswerCells);
         this.UpdateCellShadows();
         this.RemoveEmptyColumn();
         // The level is won once no answers remain; otherwise the grid must be searched again
         // because it has changed.
         if (this.answerList.Count == 0) {
            Log.Info("Game Succeed.");
            MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.game_succeed);
            LevelData.AnalyzeData.FinishedLevel(true);
            this.sceneController.Succeed(this.continueTime, this.foundExtraList, this.MaxContinueTime, this.EliminateTime, this.ExtraWordCount);
         } else {
            this.FindNextAnswer();
         }
      }

      /// <summary>
      /// Closes gaps between columns toward the middle: columns left of or at middleX move right,
      /// columns to its right move left, each by the number of empty columns passed so far. A
      /// column counts as empty when its row 0 is empty.
      /// </summary>
      private void RemoveEmptyColumn() {
         int emptyCount = 0;
         // With middleX 2, column 1 empty and columns 0 and 2 filled, column 2 stays put and
         // column 0 moves into column 1, its shadow sliding right by one cell width.
         for (int i = this.middleX; i > -1; i--) {
            if (this.cellArray[i, 0] == null) {
               emptyCount++;
            } else if (emptyCount != 0) {
               for (int j = 0; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++) {
                  if (null == this.cellArray[i, j]) {
                     break;
                  }
                  this.cellArray[i, j].PosX += emptyCount;
                  this.cellArray[i, j].MoveRight(this.mapSizeConfig.CellWidth * emptyCount);
                  this.cellArray[i + emptyCount, j] = this.cellArray[i, j];
                  this.cellArray[i, j] = null;
               }
               if (this.CellShadows.Length > i) {
                  this.MoveShadowRight(this.CellShadows[i].transform, this.mapSizeConfig.CellWidth * emptyCount);
               }
            }
         }
         emptyCount = 0;
         for (int k = this.middleX + 1; k < ConfigData.MAX_COLUMN_CELL_COUNT_I; k++) {
            if (this.cellArray[k, 0] == null) {
               emptyCount++;
            } else if (emptyCount != 0) {
               for (int l = 0; l < ConfigData.MAX_ROW_CELL_COUNT_I; l++) {
                  if (null == this.cellArray[k, l]) {
                     break;
                  }
                  this.cellArray[k, l].PosX -= emptyCount;
                  this.cellArray[k, l].MoveLeft(this.mapSizeConfig.CellWidth * emptyCount);
                  this.cellArray[k - emptyCount, l] = this.cellArray[k, l];
                  this.cellArray[k, l] = null;
               }
               if (this.CellShadows.Length > k) {
                  this.MoveShadowLeft(this.CellShadows[k].transform, this.mapSizeConfig.CellWidth * emptyCount);
               }
            }
         }
      }

      /// <summary>
      /// Returns the first string whose length equals the selection and whose letters match the
      /// cells in selection order, so a word read backward does not match; the out value is the
      /// empty string when nothing matches.
      /// </summary>
      private bool CheckStrContainInList(IList<Cell> InCellList, IList<string> InStringList, out string InOutString, bool InIsRemoveFromList = true) {
         InOutString = string.Empty;
         int cellCount;
         if (InCellList == null || (cellCount = InCellList.Count) == 0) {
            return false;
         }
         int stringCount;
         if (InStringList == null || (stringCount = InStringList.Count) == 0) {
            return false;
         }
         int foundIndex = -1;
         for (int i = 0; i < stringCount; i++) {
            int length = InStringList[i].Length;
            if (cellCount == length) {
               int j;
               for (j = 0; j < length; j++) {
                  if (InCellList[j].Character != InStringList[i][j]) {
                     break;
                  }
               }
               if (j == length) {
                  foundIndex = i;
                  break;
               }
            }
         }
         if (foundIndex != -1) {
            InOutString = InStringList[foundIndex];
            // Removal is optional so the found-extra list can be checked without changing it.
            if (InIsRemoveFromList) {
               InStringList.RemoveAt(foundIndex);
            }
            return true;
         }
         return false;
      }

      /// <summary>
      /// Hides every shadow, then shows one under each column's bottom cell without animation.
      /// </summary>
      private void UpdateCellShadows() {
         this.HideShadows();
         int column = 0;
         while (column < this.cellArray.Length && column < this.CellShadows.Length) {
            this.ShowCellShadow(column, false);
            column++;
         }
      }

      /// <summary>
      /// Moves the column's shadow to its bottom cell's x and scale and fades it in, instantly
      /// unless animation is requested; an empty column leaves its shadow hidden.
      /// </summary>
      private void ShowCellShadow(int InColumnIndex, bool InIsPlayAnimation) {
         if (InColumnIndex < 0 || InColumnIndex >= this.cellArray.Length || InColumnIndex >= this.CellShadows.Length) {
            Log.Error("InColumnIndex < 0 || InColumnIndex >= cellArray.Length || InColumnIndex >= CellShadows.Length");
            return;
         }
         if (this.cellArray[InColumnIndex, 0] != null) {
            Cell cell = this.cellArray[InColumnIndex, 0];
            Image image = this.CellShadows[InColumnIndex];
            float scale = cell.RectTrans.localScale.x;
            image.transform.localPosition = new Vector3(cell.RectTrans.localPosition.x, image.transform.localPosition.y, 0f);
            image.transform.localScale = new Vector3(scale, scale, 1f);
            image.DOFade(1f, InIsPlayAnimation ? this.ANIM_TIME_F : 0f).SetEase(Ease.InQuart);
         }
      }

      /// <summary>
      /// Fades every shadow to zero alpha instantly.
      /// </summary>
      private void HideShadows() {
         for (int i = 0; i < this.CellShadows.Length; i++) {
            this.CellShadows[i].DOFade(0f, 0f);
         }
      }

      /// <summary>
      /// Slides a shadow left or right over 0.2 s to follow its column during compaction.
      /// </summary>
      private void MoveShadowLeft(Transform InShadow, float InDistance) {
         InShadow.DOLocalMoveX(InShadow.localPosition.x - InDistance, 0.2f, false);
      }

      private void MoveShadowRight(Transform InShadow, float InDistance) {
         InShadow.DOLocalMoveX(InShadow.localPosition.x + InDistance, 0.2f, false);
      }

      /// <summary>
      /// Returns the cell's world position, or the zero vector when the slot is empty.
      /// </summary>
      public Vector3 GetCellPosition(int InX, int InY) {
         if (null == this.cellArray[InX, InY]) {
            return Vector3.zero;
         }
         return this.cellArray[InX, InY].RectTrans.position;
      }

      private Transform trans;

      private RectTransform cellRoot;

      private int levelId;

      /// <summary>
      /// Cell positions and sizes for the current map; null from Reset or the end of Shuffle until
      /// InitMap runs.
      /// </summary>
      private MapSizeConfig mapSizeConfig;

      /// <summary>
      /// Indexed [column, row] with row 0 at the bottom; cells in a column always fill rows from 0
      /// upward.
      /// </summary>
      private Cell[,] cellArray;

      /// <summary>
      /// Letters of the current selection, in the order they were selected.
      /// </summary>
      private StringBuilder selectChar;

      private List<Cell> selectedList;

      /// <summary>
      /// The cell the current drag started on; every hover rebuilds the selection from it.
      /// </summary>
      private Cell originSelectCell;

      /// <summary>
      /// Answers still to be found; HandleAnswer ends the level when it empties.
      /// </summary>
      private List<string> answerList;

      private List<string> foundExtraList;

      /// <summary>
      /// Axis of the last hover, used on release to pick the shake direction and how cells fall.
      /// </summary>
      private bool isHorizontal;

      private int middleX;

      private GameSceneController sceneController;

      private UiGame uiGame;

      public int CurPointerId;

      /// <summary>
      /// Cell waiting for a second click in swap mode, or null.
      /// </summary>
      private Cell swapCell;

      /// <summary>
      /// Current run of correct answers; reset by a wrong word.
      /// </summary>
      private int continueTime;

      private int continueWrongTimes;

      private Action<string, IList<Cell>> onAnswerEliminated;

      /// <summary>
      /// Upward spawn offset from CustomStart, used when placing cells and when dropping them in.
      /// </summary>
      private float oriPosY;

      /// <summary>
      /// Selection effect on the pending swap cell, destroyed when the swap completes or is
      /// cancelled.
      /// </summary>
      private GameObject swapCellGameObj;
   }
}
