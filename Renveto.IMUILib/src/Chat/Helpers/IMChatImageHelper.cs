using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renveto.IMUILib.Chat.Messages;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.Chat.Helpers
{
    public static class IMChatImageHelper
    {
        /// <summary>
        /// 聊天中所有图片的地址，按消息顺序，供图片浏览器翻页
        /// </summary>
        public static List<string> ConverterImageUrl(ObservableCollection<IMMessage> messages)
        {
            List<string> urls = new List<string>();
            foreach (var message in messages)
            {
                if (message.Message is ImImageMsg imageMsg)
                {
                    urls.Add(imageMsg.Url);
                }
            }
            return urls;
        }
    }
}
