using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Framework.Reflection.Sync;
using Microsoft.Data.Sqlite;

namespace Framework.Reflection.SQLite3Helper
{
    /// <summary>
    /// One SQLite database. A SyncBase type T is the table named after the class, its [Sync(n)]
    /// properties are the columns in sync order, and Sync(0) is the key. Values go in as parameters.
    /// </summary>
    public class SQLite3Operate
    {
        private readonly SqliteConnection connection;

        public SQLite3Operate(string InDbPath, SqliteOpenMode InMode)
        {
            // Without pooling, closing the connection releases the file.
            connection = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = InDbPath,
                Mode = InMode,
                Pooling = false,
            }.ToString());
            connection.Open();
        }

        public bool TableExists(string InTable)
        {
            return Exists("SELECT 1 FROM sqlite_master WHERE type = 'table' AND name = $p0", InTable);
        }

        /// <summary>
        /// Columns without a declared type: each value keeps the type it is written with.
        /// </summary>
        public void CreateTable<T>() where T : SyncBase
        {
            // Columns in [Sync] order, typed by property type, with the attribute's constraints.
            StringBuilder sql = new StringBuilder();
            foreach (PropertyInfo info in Infos(typeof(T)))
            {
                SQLite3Constraint constraint = info.GetCustomAttribute<SQLite3Constraint>();
                int flags = null == constraint ? 0 : constraint.Constraints;
                sql.Append(sql.Length > 0 ? ", " : string.Empty).Append(Quote(info.Name)).Append(' ').Append(ColumnType(info.PropertyType))
                    .Append(0 != (flags & SQLite3Constraint.AutoIncrement) ? " PRIMARY KEY AUTOINCREMENT" : string.Empty)
                    .Append(0 != (flags & SQLite3Constraint.Unique) ? " UNIQUE" : string.Empty)
                    .Append(0 != (flags & SQLite3Constraint.NotNull) ? " NOT NULL" : string.Empty);
            }
            Execute("CREATE TABLE " + Quote(typeof(T).Name) + " (" + sql + ")");
        }

        /// <summary>
        /// The row whose key equals InKey, or null.
        /// </summary>
        public T SelectTbyId<T>(object InKey) where T : SyncBase, new()
        {
            return Select<T>(" WHERE " + Quote(Infos(typeof(T))[0].Name) + " = $p0", InKey).FirstOrDefault();
        }

        public T SelectTByKeyValue<T>(string InPropertyName, object InValue) where T : SyncBase, new()
        {
            return Select<T>(" WHERE " + Column(typeof(T), InPropertyName) + " = $p0", InValue).FirstOrDefault();
        }

        /// <summary>
        /// Every row, keyed by its Sync(0) int.
        /// </summary>
        public Dictionary<int, T> SelectDictT<T>() where T : SyncBase, new()
        {
            PropertyInfo key = Infos(typeof(T))[0];
            return Select<T>(string.Empty).ToDictionary(InRow => Convert.ToInt32(key.GetValue(InRow)));
        }

        /// <summary>
        /// Rows matching "property operator value" conditions joined by the given connectors (AND
        /// when none are given), in key order; null when none match. "==" is SQL's "=".
        /// </summary>
        public T[] SelectArrayT<T>(string[] InPropertyNames, string[] InOperators, object[] InExpectedValues, string[] InConnectOperators = null) where T : SyncBase, new()
        {
            StringBuilder where = new StringBuilder(" WHERE ");
            for (int i = 0; i < InPropertyNames.Length; i++)
            {
                if (i > 0)
                {
                    where.Append(' ').Append(null == InConnectOperators ? "AND" : InConnectOperators[i - 1]).Append(' ');
                }
                where.Append(Column(typeof(T), InPropertyNames[i])).Append(' ').Append("==" == InOperators[i] ? "=" : InOperators[i]).Append(" $p").Append(i);
            }
            List<T> rows = Select<T>(where.ToString(), InExpectedValues);
            return 0 == rows.Count ? null : rows.ToArray();
        }

        public void InsertT<T>(T InRow) where T : SyncBase
        {
            PropertyInfo[] infos = Infos(typeof(T));
            Execute("INSERT INTO " + Quote(typeof(T).Name) + " (" + List(infos, "{0}") + ") VALUES (" + List(infos, "$p{1}") + ")", Values(InRow, infos));
        }

        /// <summary>
        /// Writes every column of InRow to the row with the same key.
        /// </summary>
        public void UpdateT<T>(T InRow) where T : SyncBase
        {
            UpdateRow(InRow, Infos(typeof(T))[0].GetValue(InRow));
        }

        public void UpdateTByKeyValue<T>(object InKey, T InRow) where T : SyncBase
        {
            UpdateRow(InRow, InKey);
        }

        /// <summary>
        /// Updates the row with InRow's key, or inserts InRow when there is none.
        /// </summary>
        public void UpdateOrInsert<T>(T InRow) where T : SyncBase
        {
            if (0 == UpdateRow(InRow, Infos(typeof(T))[0].GetValue(InRow)))
            {
                InsertT(InRow);
            }
        }

        public void DeleteT<T>(T InRow) where T : SyncBase
        {
            PropertyInfo key = Infos(typeof(T))[0];
            Execute("DELETE FROM " + Quote(typeof(T).Name) + " WHERE " + Quote(key.Name) + " = $p0", key.GetValue(InRow));
        }

        /// <summary>
        /// Whether a row of T has InValue in the column of [Sync(InSyncIndex)].
        /// </summary>
        public bool ValueExists<T>(object InValue, int InSyncIndex = 0) where T : SyncBase
        {
            return ValueExists(typeof(T).Name, SyncBase.GetSyncInfo(typeof(T), InSyncIndex).Name, InValue);
        }

        public bool ValueExists(string InTable, string InColumn, object InValue)
        {
            return Exists("SELECT 1 FROM " + Quote(InTable) + " WHERE " + Quote(InColumn) + " = $p0 LIMIT 1", InValue);
        }

        /// <summary>
        /// Insert and Update run the given SQL as it is.
        /// </summary>
        public void Insert(string InSql)
        {
            Execute(InSql);
        }

        public void Update(string InSql)
        {
            Execute(InSql);
        }

        /// <summary>
        /// Closes the connection and releases the file.
        /// </summary>
        public void CloseDb()
        {
            connection.Dispose();
        }

        private int UpdateRow<T>(T InRow, object InKey) where T : SyncBase
        {
            PropertyInfo[] infos = Infos(typeof(T));
            return Execute("UPDATE " + Quote(typeof(T).Name) + " SET " + List(infos, "{0} = $p{1}") + " WHERE " + Quote(infos[0].Name) + " = $p" + infos.Length,
                Values(InRow, infos).Append(InKey).ToArray());
        }

        private List<T> Select<T>(string InWhere, params object[] InValues) where T : SyncBase, new()
        {
            PropertyInfo[] infos = Infos(typeof(T));
            List<T> rows = new List<T>();
            using (SqliteCommand command = Command("SELECT " + List(infos, "{0}") + " FROM " + Quote(typeof(T).Name) + InWhere + " ORDER BY " + Quote(infos[0].Name), InValues))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Properties are set directly, not through the virtual OnSyncOne.
                    T row = new T();
                    for (int i = 0; i < infos.Length; i++)
                    {
                        infos[i].SetValue(row, SyncBase.ConvertValue(reader.GetValue(i), infos[i].PropertyType));
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        private bool Exists(string InSql, object InValue)
        {
            using (SqliteCommand command = Command(InSql, InValue))
            {
                return null != command.ExecuteScalar();
            }
        }

        private int Execute(string InSql, params object[] InValues)
        {
            using (SqliteCommand command = Command(InSql, InValues))
            {
                return command.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string InSql, params object[] InValues)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = InSql;
            for (int i = 0; i < InValues.Length; i++)
            {
                command.Parameters.AddWithValue("$p" + i, InValues[i] ?? DBNull.Value);
            }
            return command;
        }

        private static object[] Values(SyncBase InRow, PropertyInfo[] InInfos)
        {
            return InInfos.Select(InInfo => InInfo.GetValue(InRow)).ToArray();
        }

        /// <summary>
        /// The columns of InInfos through InFormat ({0} the quoted name, {1} the index), comma-separated.
        /// </summary>
        private static string List(PropertyInfo[] InInfos, string InFormat)
        {
            return string.Join(", ", InInfos.Select((InInfo, i) => string.Format(InFormat, Quote(InInfo.Name), i)));
        }

        private static PropertyInfo[] Infos(Type InType)
        {
            return SyncBase.GetSyncProperty(InType).Infos;
        }

        /// <summary>
        /// The quoted [Sync] property name matching InName regardless of case.
        /// </summary>
        private static string Column(Type InType, string InName)
        {
            return Quote(SyncBase.GetSyncProperty(InType).InfoDict[InName].Name);
        }

        private static string ColumnType(Type InType)
        {
            if (InType == typeof(int) || InType == typeof(bool) || InType == typeof(long) || InType == typeof(short))
            {
                return "INTEGER";
            }
            return InType == typeof(float) || InType == typeof(double) ? "REAL" : "TEXT";
        }

        private static string Quote(string InName)
        {
            return "\"" + InName + "\"";
        }
    }
}
