namespace Renveto.IMUILib.Resume.tooltip
{
    /**
     * 头部对话框
     */
    public class TooltipBean
    {
        /**
         * 简历字体库的key
         */
        public string fontKey { get; set; }

        /**
         * 字体库文件的地址
         */
        public string fontUrl { get; set; }

        /**
         * 全路径
         */
        public string fontPath { get; set; }

        /**
         * 简历教育程度
         */
        public string education { get; set; }

        /**
         * 简历性别：男：1，女：0
         */
        public int sex { get; set; }

        /**
         * 简历ID
         */
        public string confusedResumeId { get; set; }

        /**
         * 简历真实姓名
         */
        public string trueName { get; set; }

        /**
         * 是否有简历
         */
        public bool hasResume { get; set; }

        /**
         * 简历年龄
         */
        public string ageText { get; set; }

        /**
         * 工作年限
         */
        public string workYear { get; set; }

        /**
         * 帖子title
         */
        public string infoTitle { get; set; }
    }
}
