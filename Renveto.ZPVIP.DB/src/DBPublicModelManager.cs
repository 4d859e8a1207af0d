/*
 * Offers a singleton key-value store on the public database, saving strings, ints and bools as
 * text in DBPublicBaseTypeModel rows. Creating the instance builds the proxy and its table. Each
 * setter builds a row and saves it, replacing any row with the same key, and each getter looks the
 * row up by key and parses its text.
 */
using System;
using static Renveto.ZPVIP.DB.DBPublicModelManager;

namespace Renveto.ZPVIP.DB
{
    public class DBPublicModelManager
    {
        public DBPublicBaseProxy<DBPublicBaseTypeModel> PublicBaseProxy { set; get; }

        private enum TYPE
        {
            STRING = 0,
            BOOL = 1,
            INT = 2,
        }

        private static DBPublicModelManager instance = null;
        /// <summary>
        /// GetInstance sets this just before calling the constructor, which clears it; any other
        /// call to the constructor finds it false and throws.
        /// </summary>
        private static bool isCanNew = false;

        public static DBPublicModelManager GetInstance()
        {
            if (instance == null)
            {
                isCanNew = true;
                instance = new DBPublicModelManager();
            }
            return instance;
        }

        public DBPublicModelManager()
        {
            if (isCanNew)
            {
                isCanNew = false;

                PublicBaseProxy = new DBPublicBaseProxy<DBPublicBaseTypeModel>();
                PublicBaseProxy.CreateTable(typeof(DBPublicBaseTypeModel));
            }
            else
            {
                throw new Exception("DBPublicModelManager is the singleton model!");
            }
        }

        /// <summary>
        /// Saved through Saveable, so setting an existing key replaces its value.
        /// </summary>
        public void SetStringValueForKey(String value, String key)
        {
            DBPublicBaseTypeModel model = new DBPublicBaseTypeModel();
            model.Key = key;
            model.Value = value;
            model.Type = (int)TYPE.STRING;
            PublicBaseProxy.InsertItem(model);
        }

        public String StringValuelForKey(String key)
        {
            DBPublicBaseTypeModel model = new DBPublicBaseTypeModel();
            model.Key = key;
            model = PublicBaseProxy.QueryableItem(model);
            if (model != null)
            {
                return model.Value;
            }
            return null;
        }

        public void SetIntValueForKey(int value, String key)
        {
            DBPublicBaseTypeModel model = new DBPublicBaseTypeModel();
            model.Key = key;
            model.Value = value.ToString();
            model.Type = (int)TYPE.STRING;
            PublicBaseProxy.InsertItem(model);
        }

        /// <summary>
        /// Returns -1 when no row has the key, and 0 when the stored text isn't an int, because
        /// TryParse writes 0 on failure; a stored "42" gives 42.
        /// </summary>
        public int IntValueForKey(String key)
        {
            DBPublicBaseTypeModel model = new DBPublicBaseTypeModel();
            model.Key = key;
            model = PublicBaseProxy.QueryableItem(model);
            int result = -1;
            if (model != null)
            {
                Int32.TryParse(model.Value, out result);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Stored as "True" or "False", which BoolValueForKey parses back regardless of case.
        /// </summary>
        public void SetBoolValueForKey(bool value, String key)
        {
            DBPublicBaseTypeModel model = new DBPublicBaseTypeModel();
            model.Key = key;
            model.Value = value.ToString();
            model.Type = (int)TYPE.STRING;
            PublicBaseProxy.InsertItem(model);
        }

        /// <summary>
        /// Returns false both when the key is missing and when the text isn't a bool.
        /// </summary>
        public bool BoolValueForKey(String key)
        {
            DBPublicBaseTypeModel model = new DBPublicBaseTypeModel();
            model.Key = key;
            model = PublicBaseProxy.QueryableItem(model);
            bool result = false;
            if (model != null)
            {
                bool.TryParse(model.Value, out result);
                return result;
            }
            return result;
        }
    }
}
