/*
 * Drives a PropLocalData through OnSyncOne and checks three things: field 1 lands in Count, and a
 * long and an int both end as an int (the second handler's int cast needs that). It also checks
 * that a handler can unregister itself mid-notification while the next handler keeps firing.
 */
using System.Collections.Generic;
using Framework.Reflection.Sync;
using WordTown.Data;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void SyncOneSetsPrivatePropertyAndHandlerMayRemoveItself()
    {
        PropLocalData prop = new PropLocalData(10002, 1);
        List<string> seen = new List<string>();
        SyncBase.DlgtPropertyChanged once = null;
        once = (InOld, InCur) =>
        {
            seen.Add("once " + InOld + "->" + InCur);
            prop.UnRegisterPropertyChanged(nameof(PropLocalData.Count), once);
        };
        prop.RegisterPropertyChanged(nameof(PropLocalData.Count), once);
        prop.RegisterPropertyChanged(nameof(PropLocalData.Count), (InOld, InCur) => seen.Add("typed " + (int)InCur));

        prop.OnSyncOne(1, 3L);
        prop.OnSyncOne(1, 5);

        Assert.Equal(5, prop.Count);
        Assert.Equal(new[] { "once 1->3", "typed 3", "typed 5" }, seen);
    }
}
