/*
 * Opens the gift notification UI whenever an E_ShowGift event carrying a gift id is dispatched;
 * Init subscribes and OnDestroy unsubscribes. Two flags are plain read-write properties with no
 * other logic here.
 */
using Framework.Audio;
using Framework.Tools;
using ThirdParty.Event;
using UnityEngine;
using WordTown.Data;
using WordTown.UIController;
using WordTown.Sdk;

namespace WordTown.Manager
{
	public class ShopManager : MonoSingleton<ShopManager>
	{
        private bool showLimitGiftTip = false;
        public bool ShowLimitGiftTip
        {
            get {
                return showLimitGiftTip;
            }
            set {
                showLimitGiftTip = value;
            }
        }
		private bool inited = false;

		public void Init()
		{
			EventDispatcher.AddEventListener<int>(EventKey.E_ShowGift, ShowGiftHandler);
		}
		
		private void ShowGiftHandler(int giftId)
		{
			((UIGiftNotify) MonoSingleton<UiController>.Instance.OpenUI(UiName.UI_GiftNotify)).Init(giftId);
		}
		
		/// <summary>
		/// Removes the listener so that the dispatcher no longer calls into a destroyed object.
		/// </summary>
		private void OnDestroy()
		{
			EventDispatcher.RemoveEventListener<int>(EventKey.E_ShowGift, ShowGiftHandler);
		}

		public bool Inited
		{
			get
			{
				return this.inited;
			}
			set
			{
				inited = value;
			}
		}
	}
}
