using System;
using System.Collections.Generic;
using DG.Tweening;
using Framework.Audio;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.Debug;
using UnityEngine;
using WordTown.Manager;
using WordTown.ResourcesAPI;

namespace WordTown.UIController
{
    /// <summary>
    /// Opens and closes the screens named in UiLayerConfig under the layer roots of its own view.
    /// </summary>
    public class UiController : MonoSingleton<UiController>
    {
        private const float FLY_GOLD_TIME = 0.8f;

        /// <summary>
        /// Layer0 full screens, Layer1 popups, Layer2 guides; later layers draw on top.
        /// </summary>
        public Transform[] layers;
        public GameObject shadow;
        public GameObject transparentShadow;
        /// <summary>
        /// Where the gold counter sits; flown gold ends here.
        /// </summary>
        public Transform flyGoldTarget;
        public GameObject flyGoldIcon;

        private class UiEntry
        {
            public UiLayerConfig Config;
            public GameObject View;
            public UiBase Ui;
        }

        private readonly Dictionary<string, UiLayerConfig> configDict = new Dictionary<string, UiLayerConfig>();

        /// <summary>
        /// Open screens in the order they were opened.
        /// </summary>
        private readonly List<UiEntry> openList = new List<UiEntry>();

        private Action onAllUiClosed;

        /// <summary>
        /// Opens the screen, or shows it again when it is already open. A view without a UiBase
        /// still opens; null is returned for it.
        /// </summary>
        public UiBase OpenUI(string InUiName)
        {
            UiEntry entry = openList.Find(InEntry => InEntry.Config.Name == InUiName);
            if (entry == null)
            {
                UiLayerConfig config = GetConfig(InUiName);
                if (config == null)
                {
                    Log.Error("No UiLayerConfig row named " + InUiName);
                    return null;
                }

                GameObject view = Singleton<ResourcesManager>.Instance.LoadPrefab(config.Path, layers[config.Layer], true);
                view.name = InUiName;

                entry = new UiEntry { Config = config, View = view, Ui = view.GetComponent<UiBase>() };
                openList.Add(entry);
                if (entry.Ui != null)
                {
                    entry.Ui.InitUI();
                }
            }
            else
            {
                // Brought to the front of its layer and to the end of the open order.
                openList.Remove(entry);
                openList.Add(entry);
                entry.View.transform.SetAsLastSibling();
            }

            if (entry.Ui != null)
            {
                entry.Ui.WillOpenUI();
            }
            entry.View.SetActive(true);
            UpdateShadow();
            MonoSingleton<AudioManager>.Instance.PlaySound((AudioName)entry.Config.openSound);

            if (entry.Ui != null)
            {
                entry.Ui.UiOpened();
            }
            return entry.Ui;
        }

        /// <summary>
        /// Closes an open screen (a name not open is ignored). When no screen is left open, the
        /// handlers registered with RegisterAllUiClosed run. InReserved is true at every caller; its
        /// meaning is not in the tree.
        /// </summary>
        public void CloseUI(string InUiName, bool InReserved)
        {
            UiEntry entry = openList.Find(InEntry => InEntry.Config.Name == InUiName);
            if (entry == null)
            {
                return;
            }

            openList.Remove(entry);
            Destroy(entry.View);

            // Runs after the removal, so a screen opened here (e.g. the shop's ad offer) counts as
            // open below.
            if (entry.Ui != null)
            {
                entry.Ui.UiClosed();
            }
            UpdateShadow();

            if (openList.Count == 0 && onAllUiClosed != null)
            {
                onAllUiClosed();
            }
        }

        /// <summary>
        /// Switches the full-screen input blocker.
        /// </summary>
        public void SetTransparentShadowActive(bool InActive)
        {
            transparentShadow.SetActive(InActive);
            transparentShadow.transform.SetAsLastSibling();
        }

        /// <summary>
        /// A gold icon flies from InFromWorldPos to the gold counter; the gold is credited when it
        /// lands. InReserved is false at every caller; its meaning is not in the tree.
        /// </summary>
        public void FlyGold(Vector3 InFromWorldPos, int InCount, PropFrom InFrom, bool InReserved)
        {
            GameObject icon = Instantiate(flyGoldIcon, transform);
            icon.transform.position = InFromWorldPos;
            icon.SetActive(true);
            MonoSingleton<AudioManager>.Instance.PlaySound(AudioName.gold_fly);

            icon.transform.DOMove(flyGoldTarget.position, FLY_GOLD_TIME).OnComplete(() =>
            {
                Destroy(icon);
                DataManager.Player.CreditBalance(InCount, InFrom);
            });
        }

        public void RegisterAllUiClosed(Action InHandler)
        {
            onAllUiClosed += InHandler;
        }

        public void UnRegisterAllUiClosedEvent(Action InHandler)
        {
            onAllUiClosed -= InHandler;
        }

        private UiLayerConfig GetConfig(string InUiName)
        {
            UiLayerConfig config;
            if (!configDict.TryGetValue(InUiName, out config))
            {
                UiLayerConfig[] configs = DataManager.Instance.SelectConfigArrayT<UiLayerConfig>(
                    new string[] { "Name" }, new string[] { "==" }, new object[] { InUiName });
                config = configs == null ? null : configs[0];
                configDict.Add(InUiName, config);
            }
            return config;
        }

        /// <summary>
        /// The shadow sits right below the last opened screen that asks for one.
        /// </summary>
        private void UpdateShadow()
        {
            UiEntry top = openList.FindLast(InEntry => InEntry.Config.IsShowShadow);
            if (top == null)
            {
                shadow.SetActive(false);
                return;
            }

            Transform viewTrans = top.View.transform;
            shadow.transform.SetParent(viewTrans.parent, false);
            shadow.transform.SetAsLastSibling();
            shadow.transform.SetSiblingIndex(viewTrans.GetSiblingIndex());
            shadow.SetActive(true);
        }
    }
}
