// Stands in for SqlSugar: the attributes, enums and connection settings the project uses.
using System;

namespace SqlSugar
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SugarTable : Attribute
    {
        public string TableName { get; set; }

        public SugarTable(string tableName)
        {
            TableName = tableName;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsNullable { get; set; }
    }

    public enum DbType
    {
        Sqlite
    }

    public enum InitKeyType
    {
        Attribute
    }

    public class ConnectionConfig
    {
        public string ConnectionString { get; set; }
        public DbType DbType { get; set; }
        public bool IsAutoCloseConnection { get; set; }
        public InitKeyType InitKeyType { get; set; }
    }
}
