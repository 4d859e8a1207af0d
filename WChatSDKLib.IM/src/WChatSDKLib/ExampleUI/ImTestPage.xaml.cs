/*
 * Test WPF page. One click handler routes buttons by their Name to the SDK's account and chat
 * APIs. The page itself serves as the RecentTalksFetchListener that logs the fetched talks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Command;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.ExampleUI {
    public partial class ImTestPage : Page, RecentTalksFetchListener {
        private const string TAG = "ImTestPage";

        public ImTestPage() {
            
            InitializeComponent();

        }

        private void OnBtnClick(object sender, RoutedEventArgs e) {

            // Non-button senders are ignored.
            Button button = sender as Button;
            if (button == null) {
                return;
            }

            LogD("click btn :" + button.Name);
            // Cases match the XAML element names, so renaming a button requires changing its case
            // here; unmatched names show a message box.
            switch (button.Name) {
                case "btn_login":
                    ImSdkMgr.Get().Account.Login();

                    break;
                case "btn_logout":
                    ImSdkMgr.Get().Account.Logout();
                    break;
                case "btn_fetchTalks":
                    // Passes 50 as the max count and this page as the listener, so the result
                    // arrives in OnFetchRecentTalks.
                    ImSdkMgr.Get().Chat.FetchRecentTalks(50, this);
                    break;
                default:
                    MessageBox.Show("unKnown -->" + button.Name);
                    break;
            }

        }

        private static void LogD(string msg) {
            ImLog.D(msg, TAG);
        }

        private static void LogE(string msg, Exception err = null) {
            ImLog.E(err, msg, TAG);
        }

        public void OnFetchRecentTalks(int retCode, List<ImTalk> talks, int unReadCount) {
            // talks?.Count keeps the log line from throwing when talks is null.
            LogD($"retCode:{retCode};;talksCount:{talks?.Count};;unReadCount:{unReadCount}");
            // Talks are listed only on success, and the loop expects a non-null list then.
            if (retCode == ErrCodeHelper.Code(ErrCode.SUCCEED)) {
                foreach (ImTalk talk in talks) {
                    LogD("-->" + talk);
                }
            }
        }
    }
}
