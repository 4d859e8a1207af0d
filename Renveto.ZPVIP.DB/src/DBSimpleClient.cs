/*
 * Wraps SqlSugar's SimpleClient around a given client, adding nothing beyond its base constructor.
 */
using SqlSugar;

namespace Renveto.ZPVIP.DB
{
    public class DBSimpleClient<T> : SimpleClient<T> where T : class, new()
    {
        public DBSimpleClient(SqlSugarClient context):base(context)
        {
             
        }
    }
}
