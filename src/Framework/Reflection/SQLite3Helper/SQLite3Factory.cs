using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace Framework.Reflection.SQLite3Helper
{
    public static class SQLite3Factory
    {
        /// <summary>
        /// Opens a shipped database in StreamingAssets, read-only.
        /// </summary>
        public static SQLite3Operate OpenToRead(string InDbName)
        {
            return new SQLite3Operate(Path.Combine(Application.streamingAssetsPath, InDbName), SqliteOpenMode.ReadOnly);
        }

        /// <summary>
        /// Opens the player's database in persistentDataPath, created when missing.
        /// </summary>
        public static SQLite3Operate OpenToWrite(string InDbName)
        {
            return new SQLite3Operate(Path.Combine(Application.persistentDataPath, InDbName), SqliteOpenMode.ReadWriteCreate);
        }
    }
}
