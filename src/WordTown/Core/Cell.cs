/*
 * A letter tile in a word grid. Init copies position and letter from the element data, caches the
 * UI parts under "Root", registers with the resource manager for theme changes and applies the
 * current theme. Pointer down and enter events go to the GameController, which decides whether a
 * press starts a drag selection or counts as a click. The cell shows hover, prompt, shake and
 * erase states through Animator parameters, and it moves with DOTween.
 */
using DG.Tweening;
using Framework.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using WordTown.ResourcesAPI;

namespace WordTown.Core
{
	public class Cell : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, ITheme
	{
		public enum CellAnim
		{
			ShakeHorizontal = 0,
			ShakeVertical = 1,
			ShakeExtraWord = 2,
			Erase = 3,
			Hover = 4,
			Normal = 5
		}

		public int PosX;
		public int PosY;
		private UnityEngine.UI.Text charText;
		private Color selectCharColor;
		private Color charColor;
		private UnityEngine.UI.Image cellImg;
		private UnityEngine.UI.Image cellHoverImg;
		private GameController controller;
		private Animator anim;
		private GameObject promptEffect;

		public RectTransform RectTrans
		{
			get;private set;
		}

		public char Character
		{
			get;private set;
		}

		public uint Key
		{
			get;
			set;
		}

		/// <summary>
		/// Expects children named Root, Root/Character and Root/Hover. Find returns null when a
		/// child is missing, so a prefab built differently fails on the GetComponent calls that
		/// follow.
		/// </summary>
		public void Init(GameController InController ,ElementData InEleData)
		{
			RectTrans = this.GetComponent<RectTransform>();
			controller = InController;
			PosX = InEleData.X;
			PosY = InEleData.Y;
			Character = InEleData.Letter;
			
			Transform root = RectTrans.Find("Root");
			charText = root.Find("Character").GetComponent<UnityEngine.UI.Text>();
			charText.text = Character.ToString();
			cellImg = root.GetComponent<UnityEngine.UI.Image>();
			cellHoverImg = root.Find("Hover").GetComponent<UnityEngine.UI.Image>();
			anim = root.GetComponent<Animator>();

			ResourcesManager.Instance.RegisterTheme(this);
			UpdateTheme(ResourcesManager.Instance.ThemeCfg);

		}

		/// <summary>
		/// Unregisters on every disable, but only Init registers, so a cell that is enabled again
		/// later is not registered again.
		/// </summary>
		void OnDisable()
		{
			ResourcesManager.Instance.UnRegisterTheme(this);
		}

		/// <summary>
		/// Sets up a display-only cell. It caches only charText and turns off raycasts on the Root
		/// image so the cell takes no pointer events. The controller, Animator, images and theme
		/// colors stay unset here.
		/// </summary>
		public void InitExtraWord(char InChar)
		{
			RectTrans = this.GetComponent<RectTransform>();
			Transform root = RectTrans.Find("Root");
			root.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
			charText = root.Find("Character").GetComponent<UnityEngine.UI.Text>();
			charText.text = InChar.ToString();
		}
		
		public void SetHoverState(bool InIsHover)
		{
			// Both colors come from UpdateTheme. Until a theme is applied they hold default Color
			// values.
			charText.color = InIsHover ? selectCharColor : charColor;
			PlayAnim(InIsHover ? CellAnim.Hover : CellAnim.Normal);
		}

		public void SetPromptActive(bool InActive)
		{
			if (InActive)
			{
				// The effect is loaded only once. While it exists, activating again only replays
				// the hover state.
				if (null == promptEffect)
				{
					promptEffect = ResourcesManager.Instance.LoadPrefab("Effect/SelectWord");
					UGUIUtility.SetCusParent(promptEffect.transform,RectTrans);
				}
				PlayAnim(CellAnim.Hover);
			}
			else
			{
				// After DestroyImmediate the Unity reference compares equal to null at once, so
				// the next activation loads a new effect.
				DestroyImmediate(promptEffect);
				PlayAnim(CellAnim.Normal);
			}
		}

		/// <summary>
		/// Tweens over 0.2 seconds from the current local position. For example, y = 120 with
		/// distance 60 ends at 60. A move started during another tween measures from wherever the
		/// cell is at that moment.
		/// </summary>
		public void MoveDown(float InDistance)
		{
			RectTrans.DOLocalMoveY(RectTrans.localPosition.y - InDistance, 0.2f);
		}

		public void MoveLeft(float InDistance)
		{
			RectTrans.DOLocalMoveX(RectTrans.localPosition.x - InDistance, 0.2f);
		}

		public void MoveRight(float InDistance)
		{
			RectTrans.DOLocalMoveX(RectTrans.localPosition.x + InDistance, 0.2f);
		}

		#region IPointerDownHandler

		public void OnPointerDown(PointerEventData InEventData)
		{
			//在多指触摸的情况下 InEventData.pointerId 没有作用 需要通过 Input.touchCount 判断手指数量
			if (Input.touchCount > 1)
			{
				return;
			}

			// Takes a press only when no press is held. It stores the pointer id for
			// OnPointerEnter. With IsSwapOff true the press starts a drag; otherwise it is handled
			// as a click.
			if (!controller.IsMouseDown)
			{
				controller.CurPointerId = InEventData.pointerId;
				if (controller.IsSwapOff)
				{
					controller.OnMouseDown(this);
				}
				else
				{
					controller.OnMouseClicked(this);
				}
			}
		}

		#endregion
    
		#region IPointerEnterHandler

		public void OnPointerEnter(PointerEventData InEventData)
		{
			//在多指触摸的情况下 InEventData.pointerId 没有作用
			if (Input.touchCount > 1)
			{
				return;
			}

			// Hover is reported only for the pointer that began the press, only in drag mode and
			// only while the press is held.
			if (InEventData.pointerId == controller.CurPointerId && controller.IsSwapOff)
			{
				if (controller.IsMouseDown)
				{
					controller.OnMouseHover(this);
				}
			}
		}
		#endregion

		public void CancelSelect()
		{
			PlayAnim(CellAnim.Normal);
		}

		/// <summary>
		/// Compares grid position and letter but not Key. This overload does not override
		/// object.Equals.
		/// </summary>
		public bool Equals(Cell InOther)
		{
			return PosX == InOther.PosX && PosY == InOther.PosY && Character == InOther.Character;
		}

		public void PlayAnim(CellAnim InAnim)
		{
			switch (InAnim)
			{
				case CellAnim.ShakeHorizontal:anim.SetTrigger("Shake");
					break;
				case CellAnim.ShakeVertical:anim.SetTrigger("Shake2");
					break;
				case CellAnim.ShakeExtraWord:anim.SetTrigger("Shake3");
					break;
				// Erase also removes the prompt effect with a deferred Destroy and sets the "Ease"
				// bool. Nothing in this class clears that bool.
				case CellAnim.Erase:
					Destroy(promptEffect);
					anim.SetBool("Ease", true);
					break;
				case CellAnim.Hover:anim.SetBool("Hover", true);
					break;
				case CellAnim.Normal:anim.SetBool("Hover", false);
					break;
			}
		}
		
		
		/// <summary>
		/// A null theme leaves colors and sprites unchanged. selectCharColor is parsed after
		/// charText is recolored, so it shows only on the next SetHoverState.
		/// </summary>
		public void UpdateTheme(SQLite3TableDataTmp.ThemeConfig InTheme)
		{
			if (null == InTheme)
			{
				return;
			}
			ColorUtility.TryParseHtmlString(InTheme.CharColor, out charColor);
			charText.color = charColor;
			cellImg.sprite = ResourcesManager.Instance.GetThemeSprite("CellBg");
			cellHoverImg.sprite = ResourcesManager.Instance.GetThemeSprite("CellHover");
			ColorUtility.TryParseHtmlString(InTheme.SelectCellBg, out selectCharColor);
		}
	}
}
