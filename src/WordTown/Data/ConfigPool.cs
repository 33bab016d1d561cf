/*
 * Caches configuration objects of any SyncBase type in one dictionary keyed only by int Id, so two
 * different config types sharing an Id collide.
 */
using System.Collections.Generic;
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    public class ConfigPool
    {
        // ==================================== 变量 ==================================== //

        // 数据池
        private readonly Dictionary<int, SyncBase> configPool;

        // ==================================== 构造方法 ==================================== //  

        public ConfigPool(int InCapacity = 100)
        {
            configPool = new Dictionary<int, SyncBase>(InCapacity);
        }

        // ==================================== 方法 ==================================== //    

        public T SelectConfigById<T>(int InId) where T : SyncBase
        {
            SyncBase lData;
            // Returns null both when the Id is missing and when the stored object is not a T,
            // since as yields null on a type mismatch.
            return configPool.TryGetValue(InId, out lData) ? lData as T : null;
        }

        public void InsertConfig(int InId, SyncBase InBase)
        {
            // The first object stored under an Id wins, and later inserts with the same Id are
            // ignored.
            if (configPool.ContainsKey(InId)) return;
            configPool.Add(InId, InBase);
        }

        public void DeleteConfig(int InId)
        {
            if (configPool.ContainsKey(InId))
            {
                configPool.Remove(InId);
            }
        }

        public void ClearPool()
        {
            configPool.Clear();
        }
    }
}
