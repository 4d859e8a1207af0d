/*
 * Defines the base row type that proxy entities derive from, with a nullable Desc column, and the
 * attribute naming the property QueryableItem reads as the primary key.
 */
using SqlSugar;
using System;

namespace Renveto.ZPVIP.DB
{
    public class DBBaseTypeModel
    {
        [SugarColumn(IsNullable = true)]
        public string Desc { set; get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class DBBaseTypeModelAttribute : Attribute
    {
        private string key;
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
            }
        }
        public DBBaseTypeModelAttribute(string PrimaryKey)
        {
            Key = PrimaryKey;
        }
    }
}
