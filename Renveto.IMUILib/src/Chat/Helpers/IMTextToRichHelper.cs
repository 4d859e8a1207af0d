using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Renveto.IMUILib.Chat.Data;

namespace Renveto.IMUILib.Chat.Helpers
{
    /// <summary>
    /// 把文本(含表情代码如"[微笑]")转成输入框的段落，表情变回图片
    /// </summary>
    public static class IMTextToRichHelper
    {
        public static Paragraph TextToRichParagraph(string text)
        {
            var emojiDict = EmojiDataSource.GetEmojiList("default");
            Paragraph paragraph = new Paragraph();
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    paragraph.Inlines.Add(new LineBreak());
                }
                int start = 0;
                foreach (Match match in Regex.Matches(lines[i], @"\[[^\[\]]+\]"))
                {
                    if (!emojiDict.TryGetValue(match.Value, out string fileName))
                    {
                        continue;
                    }
                    if (match.Index > start)
                    {
                        paragraph.Inlines.Add(new Run(lines[i].Substring(start, match.Index - start)));
                    }
                    Image image = new Image()
                    {
                        Source = new BitmapImage(new Uri("pack://application:,,,/Res/Emoji/" + fileName + "@2x.png")),
                        UseLayoutRounding = true,
                        Width = 24,
                        Height = 24,
                        Tag = match.Value
                    };
                    RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
                    paragraph.Inlines.Add(new InlineUIContainer(image) { BaselineAlignment = BaselineAlignment.Bottom });
                    start = match.Index + match.Length;
                }
                if (start < lines[i].Length)
                {
                    paragraph.Inlines.Add(new Run(lines[i].Substring(start)));
                }
            }
            return paragraph;
        }
    }
}
