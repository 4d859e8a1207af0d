using System;
using Renveto.ZPVIP.Utils;
using System.IO;
using System.Windows;

namespace Renveto.ZPVIP.Protocol
{
   /// <summary>
   /// Static process-wide state, shared by every window.
   /// </summary>
   public class AppInfo
    {
        //应用名称
       public const string APP_NAME = "招才猫桌面版";

       // 主界面
       public static Window MainWindow { get; set; }
       /// <summary>
       /// Until something assigns it, this holds EnumMainTab_None, the enum's zero value.
       /// </summary>
       public static EnumMainWindowTab CurrentTab { get; set; }  

       /// <summary>
       /// APP 数据存储目录
       /// </summary>
       /// <param name="dir"></param>
       /// <returns></returns>
       public static string LocalDataPath(string dir)
       {
           // Example: dir "logs" gives %LocalAppData%\Renveto\ZENLELIA\logs. A null dir concatenates
           // as empty and yields the ZENLELIA folder itself. Nothing here creates the folder.
           return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Renveto\ZENLELIA\" + dir);
       }
    }
}
