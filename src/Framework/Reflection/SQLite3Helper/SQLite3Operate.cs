using System;
using System.Collections.Generic;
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

        public void CreateTable<T>() where T : SyncBase
        {
            PropertyInfo[] infos = Infos(typeof(T));
            StringBuilder sql = new StringBuilder("CREATE TABLE ").Append(Quote(typeof(T).Name)).Append(" (");
            for (int i = 0; i < infos.Length; i++)
            {
                sql.Append(i > 0 ? ", " : string.Empty).Append(Quote(infos[i].Name)).Append(' ').Append(ColumnType(infos[i].PropertyType));
                SQLite3Constraint constraint = infos[i].GetCustomAttribute<SQLite3Constraint>();
                int flags = null == constraint ? 0 : constraint.Constraints;
                if (0 != (flags & SQLite3Constraint.AutoIncrement))
                {
                    sql.Append(" PRIMARY KEY AUTOINCREMENT");
                }
                if (0 != (flags & SQLite3Constraint.Unique))
                {
                    sql.Append(" UNIQUE");
                }
                if (0 != (flags & SQLite3Constraint.NotNull))
                {
                    sql.Append(" NOT NULL");
                }
            }
            Execute(sql.Append(")").ToString());
        }

        /// <summary>
        /// The row whose key equals InKey, or null.
        /// </summary>
        public T SelectTbyId<T>(object InKey) where T : SyncBase, new()
        {
            return First(Select<T>(" WHERE " + Quote(Infos(typeof(T))[0].Name) + " = $p0", InKey));
        }

        public T SelectTByKeyValue<T>(string InPropertyName, object InValue) where T : SyncBase, new()
        {
            return First(Select<T>(" WHERE " + Quote(Column(typeof(T), InPropertyName)) + " = $p0", InValue));
        }

        /// <summary>
        /// Every row, keyed by its Sync(0) int.
        /// </summary>
        public Dictionary<int, T> SelectDictT<T>() where T : SyncBase, new()
        {
            PropertyInfo key = Infos(typeof(T))[0];
            Dictionary<int, T> rows = new Dictionary<int, T>();
            foreach (T row in Select<T>(string.Empty))
            {
                rows[Convert.ToInt32(key.GetValue(row))] = row;
            }
            return rows;
        }

        /// <summary>
        /// Rows matching "property operator value" conditions joined by "AND"/"OR" (AND when none is
        /// given), in key order; null when none match. "==" is SQL's "=".
        /// </summary>
        public T[] SelectArrayT<T>(string[] InPropertyNames, string[] InOperators, object[] InExpectedValues, string[] InConnectOperators = null) where T : SyncBase, new()
        {
            StringBuilder where = new StringBuilder(" WHERE ");
            for (int i = 0; i < InPropertyNames.Length; i++)
            {
                if (i > 0)
                {
                    string connector = null == InConnectOperators ? "AND" : InConnectOperators[i - 1].Trim().ToUpperInvariant();
                    if ("AND" != connector && "OR" != connector)
                    {
                        throw new ArgumentException("Unknown connector " + connector);
                    }
                    where.Append(' ').Append(connector).Append(' ');
                }
                where.Append(Quote(Column(typeof(T), InPropertyNames[i]))).Append(' ').Append(Operator(InOperators[i])).Append(" $p").Append(i);
            }
            List<T> rows = Select<T>(where.ToString(), InExpectedValues);
            return 0 == rows.Count ? null : rows.ToArray();
        }

        /// <summary>
        /// Inserts InRow; an AutoIncrement column is left for SQLite to fill.
        /// </summary>
        public void InsertT<T>(T InRow) where T : SyncBase
        {
            List<PropertyInfo> infos = new List<PropertyInfo>(Infos(typeof(T)));
            infos.RemoveAll(InInfo => 0 != ((InInfo.GetCustomAttribute<SQLite3Constraint>()?.Constraints ?? 0) & SQLite3Constraint.AutoIncrement));
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            for (int i = 0; i < infos.Count; i++)
            {
                columns.Append(i > 0 ? ", " : string.Empty).Append(Quote(infos[i].Name));
                values.Append(i > 0 ? ", " : string.Empty).Append("$p").Append(i);
            }
            Execute("INSERT INTO " + Quote(typeof(T).Name) + " (" + columns + ") VALUES (" + values + ")", Values(InRow, infos.ToArray()));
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
        /// Runs the given SQL as it is.
        /// </summary>
        public void Insert(string InSql)
        {
            Execute(InSql);
        }

        /// <summary>
        /// Runs the given SQL as it is.
        /// </summary>
        public void Update(string InSql)
        {
            Execute(InSql);
        }

        /// <summary>
        /// Closes the connection and releases the file.
        /// </summary>
        public void CloseDb()
        {
            connection.Close();
            connection.Dispose();
        }

        private int UpdateRow<T>(T InRow, object InKey) where T : SyncBase
        {
            PropertyInfo[] infos = Infos(typeof(T));
            StringBuilder sets = new StringBuilder();
            for (int i = 0; i < infos.Length; i++)
            {
                sets.Append(i > 0 ? ", " : string.Empty).Append(Quote(infos[i].Name)).Append(" = $p").Append(i);
            }
            object[] values = Values(InRow, infos);
            Array.Resize(ref values, infos.Length + 1);
            values[infos.Length] = InKey;
            return Execute("UPDATE " + Quote(typeof(T).Name) + " SET " + sets + " WHERE " + Quote(infos[0].Name) + " = $p" + infos.Length, values);
        }

        private List<T> Select<T>(string InWhere, params object[] InValues) where T : SyncBase, new()
        {
            PropertyInfo[] infos = Infos(typeof(T));
            StringBuilder columns = new StringBuilder();
            for (int i = 0; i < infos.Length; i++)
            {
                columns.Append(i > 0 ? ", " : string.Empty).Append(Quote(infos[i].Name));
            }
            List<T> rows = new List<T>();
            using (SqliteCommand command = Command("SELECT " + columns + " FROM " + Quote(typeof(T).Name) + InWhere + " ORDER BY " + Quote(infos[0].Name), InValues))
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
            for (int i = 0; null != InValues && i < InValues.Length; i++)
            {
                command.Parameters.AddWithValue("$p" + i, InValues[i] ?? DBNull.Value);
            }
            return command;
        }

        private static T First<T>(List<T> InRows) where T : class
        {
            return 0 == InRows.Count ? null : InRows[0];
        }

        private static object[] Values(SyncBase InRow, PropertyInfo[] InInfos)
        {
            object[] values = new object[InInfos.Length];
            for (int i = 0; i < InInfos.Length; i++)
            {
                values[i] = InInfos[i].GetValue(InRow);
            }
            return values;
        }

        private static PropertyInfo[] Infos(Type InType)
        {
            return SyncBase.GetSyncProperty(InType).Infos;
        }

        /// <summary>
        /// The [Sync] property name matching InName regardless of case.
        /// </summary>
        private static string Column(Type InType, string InName)
        {
            if (!SyncBase.GetSyncProperty(InType).InfoDict.TryGetValue(InName, out PropertyInfo info))
            {
                throw new ArgumentException(InType.Name + " has no [Sync] property " + InName);
            }
            return info.Name;
        }

        private static string Operator(string InOperator)
        {
            switch (InOperator.Trim())
            {
                case "==":
                case "=":
                    return "=";
                case "!=":
                case "<>":
                    return "<>";
                case ">":
                case "<":
                case ">=":
                case "<=":
                    return InOperator.Trim();
                default:
                    throw new ArgumentException("Unknown operator " + InOperator);
            }
        }

        private static string ColumnType(Type InType)
        {
            if (InType == typeof(int) || InType == typeof(bool) || InType == typeof(long) || InType == typeof(short))
            {
                return "INTEGER";
            }
            if (InType == typeof(float) || InType == typeof(double))
            {
                return "REAL";
            }
            return "TEXT";
        }

        private static string Quote(string InName)
        {
            return "\"" + InName.Replace("\"", "\"\"") + "\"";
        }
    }
}
