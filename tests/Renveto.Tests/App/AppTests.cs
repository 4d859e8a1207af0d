using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Renveto.ZPVIP;
using Renveto.ZPVIP.AutoUpdate;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Router.config;
using Renveto.ZPVIP.Router.Handler;
using Renveto.ZPVIP.Utils;
using Xunit;

namespace Renveto.Tests.App
{
    public class AppTests
    {
        private const string AppIconTipTimeKey = "last_show_app_icon_dialog_tip_time";

        public AppTests()
        {
            if (DBUtils.DBPubPath == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
            // UpdateConfig's folders are under Path.GetTempPath(), which reads TMPDIR here
            if (!(Environment.GetEnvironmentVariable("TMPDIR") ?? "").Contains("app_tests"))
            {
                Environment.SetEnvironmentVariable("TMPDIR", Directory.CreateTempSubdirectory("app_tests").FullName + "/");
            }
        }

        private static CurrentClientStatus Decide(UpdateModel model, string updateType)
        {
            DBPublicModelManager.GetInstance().SetStringValueForKey(updateType, "version_update_type");
            typeof(UpdateManager).GetMethod("ConfigUpdateInfo", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { model });
            return UpdateManager.CheckAutoUpdate();
        }

        [Fact]
        public void CheckAutoUpdate_ForceUpdateClosesTheClient()
        {
            var status = Decide(new UpdateModel { needupdate = true, forceupdate = true, updateversion = "9.0.0.1" }, "manual");

            Assert.Equal(CurrentClientStatus.CurrentClientStatus_Close, status);
            Assert.True(UpdateManager.IsForceUpdating);
            UpdateManager.IsForceUpdating = false;
        }

        [Fact]
        public void CheckAutoUpdate_DownloadedPackageOfThisVersionShutsDownForTheUpdater()
        {
            string saveFolder = Directory.CreateTempSubdirectory().FullName + "/";
            File.WriteAllText(saveFolder + "zenlelia_9.0.0.2.zip", "package");
            File.WriteAllLines(UpdateConfig.CacheInfoDirectory + UpdateConfig.CacheInfoFile,
                new[] { "9.0.0.2", "3", saveFolder, "zenlelia_9.0.0.2.zip", UpdateConfig.MainAppId, UpdateConfig.MainName, UpdateConfig.MainFile });

            var status = Decide(new UpdateModel { needupdate = true, updateversion = "9.0.0.2" }, "manual");

            Assert.Equal(CurrentClientStatus.CurrentClientStatus_Shutdown, status);
            File.Delete(UpdateConfig.CacheInfoDirectory + UpdateConfig.CacheInfoFile);
        }

        [Fact]
        public void CheckAutoUpdate_AutomaticUpdateStartsTheDownloadAndStaysUsable()
        {
            // a server that takes the connection and never answers, so the download is still running at the end
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            UpdateConfig.UpdateDownFile = null;

            var status = Decide(new UpdateModel { needupdate = true, updateversion = "9.0.0.3", updateurl = "http://127.0.0.1:" + port + "/zenlelia_9.0.0.3.zip" }, "auto");

            Assert.Equal(CurrentClientStatus.CurrentClientStatus_Usable, status);
            Assert.NotNull(UpdateConfig.UpdateDownFile);
            Assert.Equal("zenlelia_9.0.0.3.zip", UpdateManager.Config.FileName);
            Downloader.CancelUpdate();
            server.Stop();
        }

        [Fact]
        public void CheckAutoUpdate_NoUpdateClearsTheCache()
        {
            Directory.CreateDirectory(UpdateConfig.UpdateCache);

            var status = Decide(new UpdateModel { needupdate = false, updateversion = "9.0.0.4" }, "auto");

            Assert.Equal(CurrentClientStatus.CurrentClientStatus_Usable, status);
            Assert.False(Directory.Exists(UpdateConfig.UpdateCache));
        }

        [Fact]
        public void IsShowAppIconTip_UnsetNeverShowAndThirtyWholeDays()
        {
            var isShow = typeof(AppInitialization).GetMethod("IsShowAppIconTip", BindingFlags.NonPublic | BindingFlags.Static);
            var store = DBPublicModelManager.GetInstance();
            long day = 24L * 3600 * 1000;

            store.SetStringValueForKey("", AppIconTipTimeKey);
            Assert.True((bool)isShow.Invoke(null, null));
            store.SetStringValueForKey("===", AppIconTipTimeKey);
            Assert.False((bool)isShow.Invoke(null, null));
            store.SetStringValueForKey((DateUtil.CurrentTimeMillis() - 30 * day - 23 * 3600 * 1000).ToString(), AppIconTipTimeKey);
            Assert.False((bool)isShow.Invoke(null, null));
            store.SetStringValueForKey((DateUtil.CurrentTimeMillis() - 31 * day).ToString(), AppIconTipTimeKey);
            Assert.True((bool)isShow.Invoke(null, null));
        }

        [Fact]
        public void DefaultSettings_WrittenOnceThenTheUsersChoiceKept()
        {
            var init = typeof(AppInitialization).GetMethod("InitDefaultSetData", BindingFlags.NonPublic | BindingFlags.Static);
            var store = DBPublicModelManager.GetInstance();
            store.SetBoolValueForKey(false, "is_init_default_set_data");
            store.SetBoolValueForKey(false, "is_push_tip");

            init.Invoke(null, null);
            Assert.True(store.BoolValueForKey("is_push_tip"));
            Assert.True(store.BoolValueForKey("is_sound_visitor"));
            Assert.Equal("auto", store.StringValuelForKey("version_update_type"));
            Assert.Equal("closed", store.StringValuelForKey("main_panel_control"));
            store.SetBoolValueForKey(false, "is_push_tip");
            init.Invoke(null, null);
            Assert.False(store.BoolValueForKey("is_push_tip"));
        }

        [Fact]
        public void RouterConfig_MainWindowRoutesReachTheirHandlersAndJobNotifyStayUnhandled()
        {
            var table = RouterConfig.GetSimpleHandlers();
            Assert.Equal(typeof(MainHandler), table[RouterMap.MAIN]);
            Assert.Equal(typeof(MainIMHandler), table[RouterMap.MAIN_IM]);
            Assert.Equal(typeof(MainUserHandler), table[RouterMap.MAIN_USER]);
            Assert.Equal(typeof(MainSettingsHandler), table[RouterMap.MAIN_SETTING]);

            RouterManager.init();
            Assert.False(RouterManager.GetInstance().RouterHandler(RouterMap.MAIN_JOB));
            Assert.False(RouterManager.GetInstance().RouterHandler(RouterMap.MAIN_NOTIFY_SELECTUNREAD));
        }
    }
}
