/*
 * A page that sends the same version-check request in two ways and shows the reply or the error in
 * textBlock. BtnRest1 builds the request inline with chained Param calls, and BtnRest2 uses
 * CheckUpdateTask; both send the same endpoint, method and parameters. BtnClean resets the text.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Renveto.ZPVIP.UserControls;
using ZENLELIA.Windows.ServerApi;
namespace Renveto.ZPVIP.User
{
    /// <summary>
    /// UserPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserPage : BasePage
    {
        public UserPage()
        {
            InitializeComponent();

            // Each button is wired to its handler once, right after the XAML controls exist.
            BtnClean.Click += Clean;
            BtnRest1.Click += CheckUpdateRest;
            BtnRest2.Click += CheckUpdateRest2;

        }

        private void Clean(object sender, RoutedEventArgs e)
        {
            textBlock.Text = "Result";
        }

        private void CheckUpdateRest(object sender, RoutedEventArgs e)
        {
            // The placeholder stays until the success or failure callback overwrites it.
            textBlock.Text = "Loading";
            new ZenleliaRestTask("https://marketing.example/zenlelia/marketing/api/common", "vip.version")
            .Param("versionName", "1.3.1")
            .Param("versionCode", 13001)
            .Param("type", "android_phone")
            .Param("channelId", "web")
            .OnSuccess(content =>
            {
                Console.WriteLine("RestSharp OnSuccess:" + content.Msg);
                // Shows the content's ToString output, a separator line, and then Code and Msg on
                // their own lines.
                textBlock.Text = $"{content}\n-----\n{content.Code}\n{content.Msg}";
            })
            .OnFail(exception =>
            {
                Console.WriteLine("RestSharp OnFail:" + exception.Message);
                textBlock.Text = "RestSharp OnFail:" + exception.Message;
            }).Exec();
        }

        private void CheckUpdateRest2(object sender, RoutedEventArgs e)
        {
            textBlock.Text = "Loading";
            // The parameters come from CheckUpdateTask's constructor, so the request matches the
            // one built inline in CheckUpdateRest.
            new Task.CheckUpdateTask()
            .OnSuccess(content =>
            {
                Console.WriteLine("RestSharp OnSuccess:" + content.Msg);
                textBlock.Text = $"{content}\n-----\n{content.Code}\n{content.Msg}";
            })
            .OnFail(exception =>
            {
                Console.WriteLine("RestSharp OnFail:" + exception.Message);
                textBlock.Text = "RestSharp OnFail:" + exception.Message;
            }).Exec();
        }
    }
}
