/*
 * Stores one public key-value row; the attribute tells QueryableItem to look rows up by Key, which
 * is also the table's primary key.
 */
using System;
using SqlSugar;

namespace Renveto.ZPVIP.DB
{
    [DBBaseTypeModelAttribute("Key")]
    [SugarTable("public_kv_model")]
    public class DBPublicBaseTypeModel : DBBaseTypeModel
    {
        [SugarColumn(IsPrimaryKey = true, IsIdentity = false)]
        public string Key { get; set; }
        [SugarColumn(IsNullable = false)]
        public string Value { get; set; }
        [SugarColumn(IsNullable = false)]
        public int Type { get; set; }
    }
}
