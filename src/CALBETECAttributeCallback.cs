/*
 * Bridges a Java attribution listener interface into C#: the Java side calls onAttributionChanged
 * by name, and only the attribution string reaches the wrapped listener, while the channel is
 * dropped.
 */
using UnityEngine;

public class CALBETECAttributeCallback : AndroidJavaProxy
{

    private FtOnattributeChangedListener changedListener;

    public CALBETECAttributeCallback(FtOnattributeChangedListener changedListener) : base ("com.ftdsdk.www.api.FTAttributionListener")
    {
        this.changedListener = changedListener;
    }

    /// <summary>
    /// Private, but still reachable because AndroidJavaProxy dispatches Java interface calls to C#
    /// methods by name; nothing happens when no listener was given.
    /// </summary>
    private void onAttributionChanged(string channel, string attribution)
    {
        if (changedListener != null)
        {
            changedListener.onAttributionChanged (attribution);
        }
    }
}
