using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Framework.Reflection.Sync
{
    /// <summary>
    /// Base of every synced row: properties marked [Sync(n)] are set by index and their changes are
    /// raised to handlers registered by property name.
    /// </summary>
    public class SyncBase
    {
        public delegate void DlgtPropertyChanged(object InOldValue, object InCurValue);

        private static readonly Dictionary<Type, SyncProperty> syncProperties = new Dictionary<Type, SyncProperty>();

        // One multicast delegate per name, so a handler may remove itself while it is dispatched.
        private readonly Dictionary<string, DlgtPropertyChanged> propertyChangedHandlers = new Dictionary<string, DlgtPropertyChanged>();

        public void RegisterPropertyChanged(string InPropertyName, DlgtPropertyChanged InHandler)
        {
            propertyChangedHandlers.TryGetValue(InPropertyName, out DlgtPropertyChanged current);
            propertyChangedHandlers[InPropertyName] = current + InHandler;
        }

        public void UnRegisterPropertyChanged(string InPropertyName, DlgtPropertyChanged InHandler)
        {
            propertyChangedHandlers.TryGetValue(InPropertyName, out DlgtPropertyChanged current);
            propertyChangedHandlers[InPropertyName] = current - InHandler;
        }

        public void OnPropertyChanged(string InPropertyName, object InOldValue, object InCurValue)
        {
            if (propertyChangedHandlers.TryGetValue(InPropertyName, out DlgtPropertyChanged handler) && null != handler)
            {
                handler(InOldValue, InCurValue);
            }
        }

        /// <summary>
        /// Sets the property marked [Sync(InIndex)] (private setters too) to InValue converted to its
        /// type, then raises its change with old and new values boxed as that type.
        /// </summary>
        public virtual void OnSyncOne(int InIndex, object InValue)
        {
            PropertyInfo info = GetSyncInfo(GetType(), InIndex);
            object oldValue = info.GetValue(this);
            object curValue = ConvertValue(InValue, info.PropertyType);
            info.SetValue(this, curValue);
            OnPropertyChanged(info.Name, oldValue, curValue);
        }

        /// <summary>
        /// The [Sync] properties of InType, ordered by sync id, each taken from its declaring type so
        /// private setters can be used.
        /// </summary>
        internal static SyncProperty GetSyncProperty(Type InType)
        {
            if (!syncProperties.TryGetValue(InType, out SyncProperty syncProperty))
            {
                List<PropertyInfo> infos = new List<PropertyInfo>();
                foreach (PropertyInfo info in InType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (null != info.GetCustomAttribute<SyncAttribute>())
                    {
                        infos.Add(info.DeclaringType.GetProperty(info.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                    }
                }
                infos.Sort((InLeft, InRight) => GetSyncId(InLeft).CompareTo(GetSyncId(InRight)));
                Dictionary<string, PropertyInfo> infoDict = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (PropertyInfo info in infos)
                {
                    infoDict[info.Name] = info;
                }
                syncProperty = new SyncProperty(InType, InType.Name, infos.ToArray(), infoDict, infos.Count);
                syncProperties.Add(InType, syncProperty);
            }
            return syncProperty;
        }

        private static int GetSyncId(PropertyInfo InInfo)
        {
            return InInfo.GetCustomAttribute<SyncAttribute>().SyncID;
        }

        internal static PropertyInfo GetSyncInfo(Type InType, int InIndex)
        {
            foreach (PropertyInfo info in GetSyncProperty(InType).Infos)
            {
                if (GetSyncId(info) == InIndex)
                {
                    return info;
                }
            }
            throw new ArgumentException(InType.Name + " has no property marked [Sync(" + InIndex + ")].");
        }

        /// <summary>
        /// InValue as InType; null or DBNull gives the type's default.
        /// </summary>
        internal static object ConvertValue(object InValue, Type InType)
        {
            if (null == InValue || InValue is DBNull)
            {
                return InType.IsValueType ? Activator.CreateInstance(InType) : null;
            }
            return Convert.ChangeType(InValue, InType, CultureInfo.InvariantCulture);
        }
    }
}
