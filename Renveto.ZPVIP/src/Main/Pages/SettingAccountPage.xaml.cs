using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.UserControls;

namespace Renveto.ZPVIP.Main.Pages
{
    /// <summary>
    /// 账号设置：当前用户的名字、头像，退出登录
    /// </summary>
    public partial class SettingAccountPage : BasePage
    {
        public SettingAccountPage()
        {
            InitializeComponent();
            var user = UserManager.User;
            UserName_TB.Text = string.IsNullOrEmpty(user.nickname) ? user.userName : user.nickname;
            if (!string.IsNullOrEmpty(user.icon))
            {
                Avatar_Img.Source = new BitmapImage(new Uri(user.icon));
            }
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            UserManager.Logout();
        }
    }
}
