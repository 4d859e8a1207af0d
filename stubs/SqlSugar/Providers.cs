// Stands in for SqlSugar: code-first tables, queries, saves, deletes, updates and raw SQL on the database file.
// Filters are C# expressions run in memory over the rows read from the table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar
{
    public class CodeFirstProvider
    {
        private readonly SqlSugarClient db;

        internal CodeFirstProvider(SqlSugarClient db)
        {
            this.db = db;
        }

        // Creates the table, or adds the columns an existing table lacks.
        public void InitTables(Type entityType)
        {
            var info = EntityInfo.Get(entityType);
            db.Run((conn, tx) =>
            {
                var defs = info.Columns.Select(p => EntityInfo.Q(p.Name) + " " + EntityInfo.SqlType(p.PropertyType)
                    + (p == info.Key ? (info.Identity ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY NOT NULL") : ""));
                SqlSugarClient.Command(conn, tx, "CREATE TABLE IF NOT EXISTS " + info.Quoted + " (" + string.Join(", ", defs) + ")").ExecuteNonQuery();
                var existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var reader = SqlSugarClient.Command(conn, tx, "PRAGMA table_info(" + info.Quoted + ")").ExecuteReader())
                {
                    while (reader.Read())
                    {
                        existing.Add(reader.GetString(1));
                    }
                }
                foreach (var p in info.Columns.Where(c => !existing.Contains(c.Name)))
                {
                    SqlSugarClient.Command(conn, tx, "ALTER TABLE " + info.Quoted + " ADD COLUMN " + EntityInfo.Q(p.Name) + " " + EntityInfo.SqlType(p.PropertyType)).ExecuteNonQuery();
                }
                return 0;
            });
        }
    }

    public class SugarQueryable<T> where T : class, new()
    {
        private readonly SqlSugarClient db;
        private readonly List<Func<T, bool>> filters = new List<Func<T, bool>>();

        internal SugarQueryable(SqlSugarClient db)
        {
            this.db = db;
        }

        public SugarQueryable<T> Where(Expression<Func<T, bool>> expression)
        {
            filters.Add(expression.Compile());
            return this;
        }

        public List<T> ToList()
        {
            return db.SelectAll<T>().Where(it => filters.All(f => f(it))).ToList();
        }

        public T[] ToArray()
        {
            return ToList().ToArray();
        }

        // The row whose primary key equals pk, or null.
        public T InSingle(object pk)
        {
            var info = EntityInfo.Get(typeof(T));
            return db.Run((conn, tx) => SqlSugarClient.Read<T>(SqlSugarClient.Command(conn, tx,
                "SELECT * FROM " + info.Quoted + " WHERE " + EntityInfo.Q(info.Key.Name) + " = @p0", pk))).FirstOrDefault();
        }
    }

    public class SaveableProvider<T> where T : class, new()
    {
        private readonly SqlSugarClient db;
        private readonly List<T> items;

        internal SaveableProvider(SqlSugarClient db, List<T> items)
        {
            this.db = db;
            this.items = items;
        }

        // Inserts each item, or updates the row holding its primary key; an identity key left at 0 is assigned.
        public int ExecuteCommand()
        {
            var info = EntityInfo.Get(typeof(T));
            return db.Run((conn, tx) =>
            {
                int rows = 0;
                foreach (var item in items)
                {
                    bool newIdentity = info.Identity && Convert.ToInt64(info.KeyValue(item)) == 0;
                    var cols = info.Columns.Where(p => !(newIdentity && p == info.Key)).ToList();
                    string sql = "INSERT INTO " + info.Quoted + " (" + string.Join(", ", cols.Select(p => EntityInfo.Q(p.Name)))
                        + ") VALUES (" + string.Join(", ", cols.Select((p, i) => "@p" + i)) + ")";
                    var updates = cols.Where(p => p != info.Key).Select(p => EntityInfo.Q(p.Name) + " = excluded." + EntityInfo.Q(p.Name)).ToList();
                    if (!newIdentity && updates.Count > 0)
                    {
                        sql += " ON CONFLICT(" + EntityInfo.Q(info.Key.Name) + ") DO UPDATE SET " + string.Join(", ", updates);
                    }
                    rows += SqlSugarClient.Command(conn, tx, sql, cols.Select(p => p.GetValue(item)).ToArray()).ExecuteNonQuery();
                }
                return rows;
            });
        }
    }

    public class DeleteableProvider<T> where T : class, new()
    {
        private readonly SqlSugarClient db;
        private readonly List<T> items;
        private Func<T, bool> filter;

        internal DeleteableProvider(SqlSugarClient db, List<T> items)
        {
            this.db = db;
            this.items = items;
        }

        public DeleteableProvider<T> Where(Expression<Func<T, bool>> expression)
        {
            filter = expression.Compile();
            return this;
        }

        // Deletes the given items by primary key, the rows matching Where, or else every row.
        public int ExecuteCommand()
        {
            var info = EntityInfo.Get(typeof(T));
            if (items == null && filter == null)
            {
                return db.Run((conn, tx) => SqlSugarClient.Command(conn, tx, "DELETE FROM " + info.Quoted).ExecuteNonQuery());
            }
            var targets = items ?? db.SelectAll<T>().Where(filter).ToList();
            return db.Run((conn, tx) => targets.Sum(item => SqlSugarClient.Command(conn, tx,
                "DELETE FROM " + info.Quoted + " WHERE " + EntityInfo.Q(info.Key.Name) + " = @p0", info.KeyValue(item)).ExecuteNonQuery()));
        }
    }

    public class UpdateableProvider<T> where T : class, new()
    {
        private readonly SqlSugarClient db;
        private Expression<Func<T, T>> columns;
        private Func<T, bool> filter = it => true;

        internal UpdateableProvider(SqlSugarClient db)
        {
            this.db = db;
        }

        // The member-init expression names the columns to set and gives their values.
        public UpdateableProvider<T> UpdateColumns(Expression<Func<T, T>> columns)
        {
            this.columns = columns;
            return this;
        }

        public UpdateableProvider<T> Where(Expression<Func<T, bool>> expression)
        {
            filter = expression.Compile();
            return this;
        }

        public int ExecuteCommand()
        {
            var info = EntityInfo.Get(typeof(T));
            var members = ((MemberInitExpression)columns.Body).Bindings.Select(b => (PropertyInfo)b.Member).ToList();
            var values = columns.Compile();
            var targets = db.SelectAll<T>().Where(filter).ToList();
            string sql = "UPDATE " + info.Quoted + " SET " + string.Join(", ", members.Select((p, i) => EntityInfo.Q(p.Name) + " = @p" + (i + 1)))
                + " WHERE " + EntityInfo.Q(info.Key.Name) + " = @p0";
            return db.Run((conn, tx) => targets.Sum(item =>
            {
                T set = values(item);
                var args = new List<object> { info.KeyValue(item) };
                args.AddRange(members.Select(p => p.GetValue(set)));
                return SqlSugarClient.Command(conn, tx, sql, args.ToArray()).ExecuteNonQuery();
            }));
        }
    }

    public class AdoProvider
    {
        private readonly SqlSugarClient db;

        internal AdoProvider(SqlSugarClient db)
        {
            this.db = db;
        }

        public List<T> SqlQuery<T>(string sql) where T : class, new()
        {
            return db.Run((conn, tx) => SqlSugarClient.Read<T>(SqlSugarClient.Command(conn, tx, sql)));
        }

        public int GetInt(string sql)
        {
            return db.Run((conn, tx) => Convert.ToInt32(SqlSugarClient.Command(conn, tx, sql).ExecuteScalar()));
        }
    }

    public class SimpleClient<T> where T : class, new()
    {
        public SimpleClient(SqlSugarClient context)
        {
        }
    }
}
