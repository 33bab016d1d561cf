/*
 * Tags properties only with an integer SyncID. The constructor supplies the ID, and it stays
 * publicly settable afterwards.
 */
using System;

namespace Framework.Reflection.Sync
{
    /// <summary>
    /// 反射
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SyncAttribute : Attribute
    {
        public SyncAttribute(int InSyncID)
        {
            SyncID = InSyncID;
        }

        public int SyncID { get; set; }
    }
}
