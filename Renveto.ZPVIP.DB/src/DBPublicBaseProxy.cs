/*
 * Retargets the base proxy at the public database: it creates that file through
 * DBUtils.InitPublicDB, which sets DBPubPath, then replaces the client the base constructor built.
 */
using System;
using SqlSugar;

namespace Renveto.ZPVIP.DB
{
    public class DBPublicBaseProxy<T> : DBBaseProxy<T> where T : DBBaseTypeModel, new()
    {
        public DBPublicBaseProxy() 
        {
            DBUtils.InitPublicDB("zenlelia_public_db");

            ConnectionConfig config = new ConnectionConfig()
            {
                ConnectionString = "Data Source = " + DBUtils.DBPubPath,
                DbType = DbType.Sqlite,
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute
            };

            db = new SqlSugarClient(config);
        }
    }
}
