/*
 * Gives typed create, read, update and delete access to one SQLite table through a SqlSugar
 * client. Every database call is wrapped in the process-wide semaphore from DBUtils, so only one
 * proxy touches the database at a time. The constructor points the client at DBUtils.DBPath, so
 * one of the DBUtils init methods must set that path and the semaphore before a proxy is built.
 * Each public method takes the semaphore, runs one SqlSugar command and releases it in finally, so
 * an exception still frees it.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.DB
{
    public class DBBaseProxy<T> where T : DBBaseTypeModel, new()
    {
        /// <summary>
        /// Protected so subclasses can replace it with a client on another file;
        /// IsAutoCloseConnection makes each command open and close its own connection.
        /// </summary>
        protected SqlSugarClient db;

        public DBBaseProxy()
        {

            ConnectionConfig config = new ConnectionConfig()
            {
                ConnectionString = "Data Source = " + DBUtils.DBPath,
                DbType = DbType.Sqlite,
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute
            };

            db = new SqlSugarClient(config);
        }

        /// <summary>
        /// The semaphore has one slot and a second WaitOne blocks even on the same thread, so code
        /// holding it must not call another of these methods.
        /// </summary>
        protected void SemaphoreWaitOne()
        {
            DBUtils.SemaphoreInstance.WaitOne();
        }

        protected void SemphoreRelease()
        {
            DBUtils.SemaphoreInstance.Release();
        }

        public void CreateTable(Type entityType)
        {
            SemaphoreWaitOne();
            try
            {
                db.CodeFirst.InitTables(entityType);
            }
            finally
            {
                SemphoreRelease();
            }
        }

        /// <summary>
        /// Saveable inserts when the key is absent and updates when it is present, so this,
        /// InsertItems and UpdateItem behave alike; the return is the affected row count.
        /// </summary>
        public int InsertItem(T item)
        {
            SemaphoreWaitOne();
            try
            {
                return db.Saveable<T>(item).ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        public int InsertItems(List<T> items)
        {
            SemaphoreWaitOne();
            try
            {
                return db.Saveable<T>(items).ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        public int UpdateItem(T item)
        {
            SemaphoreWaitOne();
            try
            {
                return db.Saveable<T>(item).ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        /// <summary>
        /// Reads the property named by a DBBaseTypeModelAttribute declared on the item's own class,
        /// not inherited, and looks the row up by that value as primary key; a
        /// DBPublicBaseTypeModel, for example, is looked up by its Key. Returns null without
        /// querying when the class has no such attribute.
        /// </summary>
        public T QueryableItem(T item)
        {
            foreach (var att in item.GetType().GetCustomAttributes(false))
            {
                DBBaseTypeModelAttribute dBBaseTypeModelAttribute = att as DBBaseTypeModelAttribute;

                if (dBBaseTypeModelAttribute != null)
                {
                    var key = dBBaseTypeModelAttribute.Key;
                    var prim = item.GetType().GetProperty(key).GetValue(item, null);
                    SemaphoreWaitOne();
                    try
                    {
                        return db.Queryable<T>().InSingle(prim);
                    }
                    finally
                    {
                        SemphoreRelease();
                    }
                }
            }
            return null;
        }

        public List<T> Queryable()
        {
            SemaphoreWaitOne();
            try
            {
                return db.Queryable<T>().ToList();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        public void DeleteableItem(T item)
        {
            SemaphoreWaitOne();
            try
            {
                db.Deleteable<T>(item).ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        /// <summary>
        /// With no condition this deletes every row of T's table.
        /// </summary>
        public void Deleteable()
        {
            SemaphoreWaitOne();
            try
            {
                db.Deleteable<T>().ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

    }
}
