/*
 * The panel adds no behaviour of its own: Init ignores the gift id, and every lifecycle override
 * has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UIController;

public class UIGiftNotify : UiBase
{
	
    public UIGiftNotify()
    {
    }

    public void Init(int InGiftId)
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
		
    }

    protected override void OnUiClosed()
    {
		
    }
}
