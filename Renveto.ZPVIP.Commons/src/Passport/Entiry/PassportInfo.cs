/*
 * Wraps the PPU login token and the UID extracted from it. The parameterless constructor gives the
 * default UID with an empty token, which IsAvailable reports as unusable.
 */
namespace Renveto.ZPVIP.Commons.Passport.Entiry
{
    public class PassportInfo
    {
        public const string DEF_UID = "101";

        public PassportInfo()
        {
            UID = DEF_UID;
            PPU = "";
        }

        public PassportInfo(string ppu)
        {
            UID = parseUid(ppu);
            PPU = ppu;
        }

        private string parseUid(string ppu)
        {
            if (string.IsNullOrEmpty(ppu))
            {
                return DEF_UID;
            }

            // Takes the text between UID= and the next &. For example, "a=1&UID=42&b=2" yields
            // "42".
            string uid = ppu.Substring(ppu.IndexOf("UID=") + 4);
            uid = uid.Substring(0, uid.IndexOf("&"));
            return uid;
        }

        public string PPU { get; }

        public string UID { get; }

        public bool IsAvailable()
        {
            return !string.IsNullOrEmpty(PPU) && !string.IsNullOrEmpty(UID);
        }
    }
}
