// Stands in for SqlSugar: the client, over Microsoft.Data.Sqlite, with the calls the project makes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace SqlSugar
{
    public class SqlSugarClient
    {
        private readonly ConnectionConfig config;

        public SqlSugarClient(ConnectionConfig config)
        {
            this.config = config;
            CodeFirst = new CodeFirstProvider(this);
            Ado = new AdoProvider(this);
        }

        public CodeFirstProvider CodeFirst { get; private set; }
        public AdoProvider Ado { get; private set; }

        public SugarQueryable<T> Queryable<T>() where T : class, new()
        {
            return new SugarQueryable<T>(this);
        }

        public SaveableProvider<T> Saveable<T>(T item) where T : class, new()
        {
            return new SaveableProvider<T>(this, new List<T> { item });
        }

        public SaveableProvider<T> Saveable<T>(List<T> items) where T : class, new()
        {
            return new SaveableProvider<T>(this, items);
        }

        public DeleteableProvider<T> Deleteable<T>() where T : class, new()
        {
            return new DeleteableProvider<T>(this, null);
        }

        public DeleteableProvider<T> Deleteable<T>(T item) where T : class, new()
        {
            return new DeleteableProvider<T>(this, new List<T> { item });
        }

        public DeleteableProvider<T> Deleteable<T>(List<T> items) where T : class, new()
        {
            return new DeleteableProvider<T>(this, items);
        }

        public UpdateableProvider<T> Updateable<T>() where T : class, new()
        {
            return new UpdateableProvider<T>(this);
        }

        // One connection per call, closed afterwards (IsAutoCloseConnection); the work runs in a transaction.
        internal R Run<R>(Func<SqliteConnection, SqliteTransaction, R> work)
        {
            using (var conn = new SqliteConnection(config.ConnectionString))
            {
                conn.Open();
                using (var tx = conn.BeginTransaction())
                {
                    R result = work(conn, tx);
                    tx.Commit();
                    return result;
                }
            }
        }

        internal static SqliteCommand Command(SqliteConnection conn, SqliteTransaction tx, string sql, params object[] args)
        {
            var cmd = conn.CreateCommand();
            cmd.Transaction = tx;
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        internal static List<T> Read<T>(SqliteCommand cmd) where T : class, new()
        {
            var info = EntityInfo.Get(typeof(T));
            var list = new List<T>();
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo prop = info.Columns.FirstOrDefault(p => string.Equals(p.Name, reader.GetName(i), StringComparison.OrdinalIgnoreCase));
                        if (prop != null)
                        {
                            prop.SetValue(item, EntityInfo.FromDb(reader.GetValue(i), prop.PropertyType));
                        }
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        internal List<T> SelectAll<T>() where T : class, new()
        {
            return Run((conn, tx) => Read<T>(Command(conn, tx, "SELECT * FROM " + EntityInfo.Get(typeof(T)).Quoted)));
        }
    }

    // Table layout of an entity: [SugarTable] name (or the class name), readable and writable public properties of
    // simple types as columns, [SugarColumn] for the key.
    internal class EntityInfo
    {
        private static readonly ConcurrentDictionary<Type, EntityInfo> cache = new ConcurrentDictionary<Type, EntityInfo>();

        public string Table;
        public List<PropertyInfo> Columns;
        public PropertyInfo Key;
        public bool Identity;

        public string Quoted { get { return Q(Table); } }

        public static string Q(string name)
        {
            return "\"" + name + "\"";
        }

        public static EntityInfo Get(Type type)
        {
            return cache.GetOrAdd(type, t =>
            {
                var info = new EntityInfo();
                var table = t.GetCustomAttribute<SugarTable>();
                info.Table = table != null ? table.TableName : t.Name;
                info.Columns = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType)).ToList();
                foreach (var p in info.Columns)
                {
                    var col = p.GetCustomAttribute<SugarColumn>();
                    if (col != null && col.IsPrimaryKey)
                    {
                        info.Key = p;
                        info.Identity = col.IsIdentity;
                    }
                }
                return info;
            });
        }

        private static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(byte[]);
        }

        public static string SqlType(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string) || t == typeof(DateTime)) return "TEXT";
            if (t == typeof(double) || t == typeof(float) || t == typeof(decimal)) return "REAL";
            if (t == typeof(byte[])) return "BLOB";
            return "INTEGER";
        }

        public static object FromDb(object value, Type t)
        {
            if (value == null || value is DBNull) return null;
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (t == typeof(byte[])) return value;
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        public object KeyValue(object item)
        {
            return Key.GetValue(item);
        }
    }
}
