using Renveto.DataServices.Core.Entity;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Commons.TCLog
{
    /// <summary>
    /// 一条埋点，ToStringMsg 为它的 JSON
    /// </summary>
    public class TraceMsg : IMessage
    {
        public string key;
        public string ex1;
        public string ex2;
        public string ex3;
        public string ex4;
        public string ex5;
        public string c;
        public long time;

        private TraceMsg()
        {
        }

        public string ToStringMsg()
        {
            return JsonUtils.ToJson(this);
        }

        public OutType LogOutType()
        {
            return OutType.CONSOLE;
        }

        public class Builder
        {
            private readonly TraceMsg msg = new TraceMsg();

            public Builder(string key)
            {
                msg.key = key;
            }

            public Builder SetEx1(string ex1) { msg.ex1 = ex1; return this; }

            public Builder SetEx2(string ex2) { msg.ex2 = ex2; return this; }

            public Builder SetEx3(string ex3) { msg.ex3 = ex3; return this; }

            public Builder SetEx4(string ex4) { msg.ex4 = ex4; return this; }

            public Builder SetEx5(string ex5) { msg.ex5 = ex5; return this; }

            public Builder SetC(string c) { msg.c = c; return this; }

            public TraceMsg Build()
            {
                msg.time = DateUtil.CurrentTimeMillis();
                return msg;
            }
        }
    }
}
