/*
 * When this shop view opens, it reports the store opening through the same two analytics calls
 * UIShop makes. It also clears ShopManager's ShowLimitGiftTip flag. Its other lifecycle hooks do
 * nothing.
 */
using Framework.Tools;
using UnityEngine;
using WordTown.Data;
using WordTown.Manager;
using WordTown.UIController;

public class UIWordCrushShop : UiBase
{

    public UIWordCrushShop()
    {
    }

    protected override void OnInitUI()
    {
    }

    protected override void OnWillOpenUI()
    {

    }

    protected override void OnUiOpened()
    {
        WordTown.Data.LevelData.AnalyzeData.OpenShop();
        UserType.instance.UserBehaviour((int)UserType.ActionType.Store_Open, 0, 1);
        MonoSingleton<ShopManager>.Instance.ShowLimitGiftTip = false;
    }

    protected override void OnUiClosed()
    {
    }

}
