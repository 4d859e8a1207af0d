/*
 * Keeps one font key string for the whole process in a single lazily created instance, so every
 * GetFontkey call returns whatever the latest SetFontkey call stored.
 */
namespace Renveto.IMUILib.Resume.Utils
{
    public class FonkeyStorage
    {
        private static FonkeyStorage _instance = null; 

        /// <summary>
        /// Until SetFontkey runs, GetFontkey returns "-1".
        /// </summary>
        private string fontkey = "-1";

        private FonkeyStorage() { }

        public static FonkeyStorage Instance ()
        {
            if(  _instance == null) 
                _instance = new FonkeyStorage();

            return _instance;
        }

        public void SetFontkey( string fontkey ) 
        {
            this.fontkey = fontkey;
        }

        public string GetFontkey ()
        {
            return fontkey;
        }
    }
}
