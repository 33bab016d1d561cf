/*
 * Marks a property, and only a property, with an integer SyncID set by the constructor.
 */
using System;

namespace Framework.DataStruct
{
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
