/*
 * Declares an empty SyncBase subclass with no properties of its own.
 */
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    public class LogEventData : SyncBase
    {
        public LogEventData()
        {

        }
    }
}
