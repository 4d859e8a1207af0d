/*
 * Base for IM commands: subclasses implement UnPack and Pack, and the internal PreUnPack and
 * PrePack wrappers call them inside a catch that logs any exception with the command's name
 * instead of rethrowing it.
 */
using Newtonsoft.Json.Linq;
using WChatSDKLib.IM.Core;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Command {
    public abstract class ImCommand {
        protected abstract void UnPack(JObject contentJson);
        protected abstract void Pack(JObject contentJson);

        public string Name {
            // Resolved on each read through the ImParserLogic lookup for this instance; nothing is
            // stored on the command.
            get { return ImParserLogic.Get().FindNameByCommand(this); }
        }

        internal void PreUnPack(JObject contentJson) {
            try {
                UnPack(contentJson);
            } catch (System.Exception e) {
                ImLog.E($"{e}", $"ImCommand PreUnPack Name:{Name}");
            }
        }

        internal void PrePack(JObject contentJson) {
            try {
                // The name key goes in before Pack; if it is already present, Add throws and Pack
                // is skipped.
                contentJson.Add(CmdJsonKeys.Name, Name);
                Pack(contentJson);
            } catch (System.Exception e) {
                ImLog.E($"{e}", $"ImCommand PrePack Name:{Name}");
            }
        }
    }

    public class ImUnKnownCmd : ImCommand {
        public string CmdStr { get; set; }

        /// <summary>
        /// Both overrides are empty, so CmdStr is neither filled nor written here, and a packed
        /// unknown command carries only its name.
        /// </summary>
        protected override void UnPack(JObject contentJson) {
        }

        protected override void Pack(JObject contentJson) {
        }
    }

    public static class ImCmdTypes {
        public const string Call = "CALL";
    }
}
