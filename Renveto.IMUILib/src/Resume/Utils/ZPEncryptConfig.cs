using Renveto.ZPVIP.Utils;

namespace Renveto.IMUILib.Resume.Utils
{
    /// <summary>
    /// 该类用来定义所有请求简历接口的URL以及相关参数
    /// </summary>
    internal class ZPEncryptConfig
    {
        /// <summary>
        /// 字体文件本地存储路径
        /// </summary>
        public static string FONT_PATH = FolderHelper.AppDataLocal + "/Renveto/ZENLELIA/WebFont/";
        /// <summary>
        /// 简历内容页字体本地存储路径
        /// </summary>
        public static string RESUME_FONT_PATH = FolderHelper.AppDataLocal + "/Renveto/ZENLELIA/WebFont/ResumeFont/";
        /// <summary>
        /// Tooltip文案页字体本地存储路径
        /// </summary>
        public static string TIP_FONT_PATH = FolderHelper.AppDataLocal + "/Renveto/ZENLELIA/WebFont/TipFont/";
        /// <summary>
        /// 简历请求url
        /// </summary>
        public const string RESUME_URL = "https://resume.recruit.example/";
        /// <summary>
        /// 关于求简历返回类型说明 格式 1=json 0=二进制
        /// </summary>
        public const string FORMAT = "1";
        /// <summary>
        /// 添加通话号码请求的url
        /// </summary>
        public const string NUMBER_URL = "https://resume.recruit.example/resumeapi/bindmobile";
        /// <summary>
        /// 平台类型 0
        /// </summary>
        public const string PLATFORM = "0";
        /// <summary>
        /// tooltip文案请求url
        /// </summary>
        public const string TOOLTIP_URL = "https://im.recruit.example/";
        /// <summary>
        /// 字体请求url
        /// </summary>
        public const string FONT_URL = "https://font.recruit.example/font/create";
        /// <summary>
        /// 简历序列化方式 str
        /// </summary>
        public const string SERIALIZE_TYPE = "str";
        /// <summary>
        /// 字体文件格式
        /// </summary>
        public const string FONT_TYPE = "ttf";
        /// <summary> 
        /// 简历详情联系方式列表url，请求时需在其后加上rid 
        /// </summary>
        public const string RESUME_CONTACT_WAY = "https://resume.recruit.example/resumedetail/singles/";
        /// <summary>
        /// 简历内容缓存数量
        /// </summary>
        public const int RESUME_CACHE_SIZE = 50;
        /// <summary>
        /// tip文案体数量
        /// </summary>
        public const int TIP_CACHE_SIZE = 50;
    }
}
