/*
 * Picks, with even odds, one of two fixed polite messages for telling someone they are unfit.
 */
using System;
using System.Diagnostics;

namespace Renveto.IMUILib.Chat.Data.Tag
{
    public class TagUtils
    {
        private static string TAG = "TagUtils";

        public static string GetUnfitImData() {
            Trace.WriteLine(TAG + "设置不合适发送默认数据");
            Random myRandom = new Random();
            // The upper bound is exclusive, so next is 0 or 1.
            int next = myRandom.Next(0,2);
            Trace.WriteLine(TAG + "设置不合适发送默认数据" + next);
            if (next == 0) {
                return "您的情况可能和我们公司的要求不是特别符合，建议您看下其他机会哈";
            } else {
                return "非常荣幸与您沟通，经过我们评估，认为您与该职位不太合适，相信更好的机会还在等着您";
            }
        }
    }
}
