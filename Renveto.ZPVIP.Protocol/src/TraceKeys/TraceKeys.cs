    /*
     * Flat list of trace-event keys covering notification toasts, tray and app-icon reminders,
     * settings pages, resume refresh prompts, update prompts, video interviews, the resume side
     * panel, IM list filters, chat input and quick replies, and logout paths. The values are the
     * key strings for Log.Trace and Log.TraceImmediately, which hand them unchanged to the
     * registered ILogger. The recorded name is therefore the value, not the identifier:
     * FILTER_UNREAD_DATA records "filer_unread_data" and AUTO_UPDATE_CHECK records "update_check".
     * Every value in the class is distinct, so no two constants collapse into one recorded key.
     */
    namespace Renveto.ZPVIP.Protocol.TraceKeys
    {
        /// <summary>
        /// Trace 过点日志
        /// </summary>
        public static class TraceKeys
        {
            /// <summary>
            /// 未捕获异常 - 发布
            /// </summary>
            public const string Dev_Unhandled_exception = "dev_unhandled_exception";

            /// <summary>
            /// 消息提示气泡-展示
            /// </summary>
            public const string NOTIFY_TOAST_SHOW = "notify_toast_show";

            /// <summary>
            /// 消息提示气泡-关闭按钮
            /// </summary>
            public const string NOTIFY_TOAST_CLOSE_CLICK = "notify_toast_close_click";

            /// <summary>
            /// 消息提示气泡-聊天点击
            /// </summary>
            public const string NOTIFY_TOAST_CLICK = "notify_toast_click";

            /// <summary>
            /// 点击[新消息提示]打开聊天
            /// </summary>
            public const string NOTIFY_TOAST_CHAT = "notify_toast_chat";


            /// <summary>
            /// 消息提示气泡访客-点击
            /// </summary>
            public const string NOTIFY_TOAST_VISITOR_CLICK = "notify_toast_visitor_click";

            /// <summary>
            /// 点击[面邀]
            /// </summary>
            public const string NOTIFY_TOAST_VISITOR_INVITED = "notify_toast_visitor_invited";  // notify_toast_visitor_invited

            /// <summary>
            /// 新简历-点击
            /// </summary>
            public const string NOTIFY_TOAST_RESUME_CLICK = "notify_toast_resume_click";

            /// <summary>
            /// 托盘图标开始闪动
            /// </summary>
            public const string NOTIFY_ICON_START_FLASH = "notify_icon_start_flash";

            /// <summary>
            /// 应用图标角标提示 - 当未读数超过10时提示
            /// </summary>
            public const string APP_ICON_OVER_REMINDER_SHOW = "app_icon_over_reminder_show";

            /// <summary>
            /// 未读数超过10未读数展示按钮被点击的次数
            /// </summary>
            public const string APP_ICON_OVER_REMINDER_CLICK = "app_icon_over_reminder_click";

            /// <summary>
            /// 托盘图标点击
            /// </summary>
            public const string NOTIFY_ICON_CLICK = "notify_icon_click";

            /// <summary>
            /// 列表展示和点击过滤
            /// </summary>
            public const string NOTIFY_LIST_ITEM_CLICK = "notify_list_item_click";

            /// <summary>
            /// 详情按钮-展示
            /// </summary>
            public const string NOTIFY_DETIAL_BUTTON_SHOW = "notify_detial_button_show";

            /// <summary>
            /// 详情按钮-点击
            /// </summary>
            public const string NOTIFY_DETIAL_BUTTON_CLICK = "notify_detial_button_click";

            /// <summary>
            /// 【历史消息】-点击“未读”
            /// </summary>
            public const string NOTIFY_SHOW_UNREAD = "notify_show_unread";

            // ---- 【设置-账号设置】相关 ----

            /// <summary>
            /// 【设置-账号设置】-注销账号按钮
            /// </summary>
            public const string LOGOUT_BTN_CLICKED = "logout_btn_clicked";

            /// <summary>
            /// 【设置-账号设置】- 进入设置-账号设置
            /// </summary>
            public const string ACCOUNT_SETTING_PAGE_SHOW = "account_setting_page_show";

            /// <summary>
            /// 【设置-意见反馈】- 进入设置-意见反馈
            /// </summary>
            public const string FEEDBACK_SETTING_PAGE_SHOW = "feedback_setting_page_show";

            /// <summary>
            /// 【设置-AI提醒】- 进入设置-AI提醒
            /// </summary>
            public const string AI_SETTING_PAGE_SHOW = "ai_setting_page_show";

            /// <summary>
            /// 【设置-通知】-开启新消息提示
            /// </summary>
            public const string OPEN_NEW_MSG_TIP = "open_new_msg_tip";

            /// <summary>
            /// 【设置-通知】-关闭新消息提示
            /// </summary>
            public const string CANCEL_NEW_MSG_TIP = "cancel_new_msg_tip";

            /// <summary>
            /// 【设置-通知】-开启系统消息提示
            /// </summary>
            public const string OPEN_NEW_SYS_MSG_TIP = "open_new_sys__msg_tip";

            /// <summary>
            /// 【设置-通知】-关闭系统消息提示
            /// </summary>
            public const string CANCEL_NEW_SYS_MSG_TIP = "cancel_new_sys_msg_tip";

            /// <summary>
            /// 【设置-通知】-关闭声音提示
            /// </summary>
            public const string CANCEL_TIP_SOUND = "cancel_tip_sound";

            /// <summary>
            /// 【设置-通知】-打开声音提示
            /// </summary>
            public const string OPEN_TIP_SOUND = "open_tip_sound";


            /// <summary>
            /// 【设置-通知】-访客声音提醒
            /// </summary>
            public const string VISITOR_SOUND = "visitor_sound";

            /// <summary>
            /// 【设置-通知】-访客名片提醒
            /// </summary>
            public const string VISITOR_TIP = "visitor_tip";

            /// <summary>
            /// 【设置-通知】-新简历提醒
            /// </summary>
            public const string RESUME_TIP = "resume_tip";
            //-------------------------------------------------


            /// <summary>
            /// 选中页面【关闭窗口最小化】
            /// </summary>
            public const string CLOSE_MAIN_WINDOW_SELECTED = "close_main_window_selected";

            /// <summary>
            /// 【开机自动运行】- 关闭
            /// </summary>
            public const string AUTO_RUN_CLOSED = "auto_run_closed";

            /// <summary>
            /// 【常规设置】-显示
            /// </summary>
            public const string COMMON_SETTING_PAGE_SHOW = "common_setting_page_show";

            /// <summary>
            /// 【简历通知】-点击刷新按钮
            /// </summary>
            public const string RESUME_ADD_CALL_NUMBER = "resume_add_call_number";

            /// <summary>
            /// 【简历通知】-点击设置按钮
            /// </summary>
            public const string RESUME_ADD_CALL_NUMBERT_CLICK = "resume_add_call_number_click";

            /// <summary>
            /// 【简历通知】-点击启动刷新
            /// </summary>
            public const string RESUME_KEEPON = "resume_keepon";

            /// <summary>
            /// 【简历通知】-点击启动刷新
            /// </summary>
            public const string RESUME_KEEPON_CONFIRM = "resume_keepon_confirm";

            /// <summary>
            /// 【简历通知】-取消刷新
            /// </summary>
            public const string RESUME_KEEPON_CANCEL = "resume_keepon_cancel";

            // ---- 【设置-关于】相关 ----
            /// <summary>
            /// 【升级通知-统计】手动触发检查是否存在版本更新
            /// </summary>
            public const string AUTO_UPDATE_CHECK = "update_check";

            /// <summary>
            /// 【升级通知-统计】展示有新版本可用通知
            /// </summary>
            public const string AUTO_UPDATE_MANUAL = "update_manual";

            /// <summary>
            /// 【升级通知-统计】展示有自动升级通知
            /// </summary>
            public const string AUTO_UPDATE_AUTO = "update_auto";

            /// <summary>
            /// 【升级通知-统计】展示有新版本可用通知
            /// </summary>
            public const string AUTO_UPDATE_CLICK = "update_click";

            /// <summary>
            /// 【升级通知-统计】相关用户下载完成后，关心用户选择立即重启还是稍后重启的场景;稍后重启
            /// </summary>
            public const string AUTO_UPDATE_NEXT = "update_complete_next";

            /// <summary>
            /// 【升级通知-统计】相关用户下载完成后，关心用户选择立即重启还是稍后重启的场景;立即重启
            /// </summary>
            public const string AUTO_UPDATE_NOW = "update_complete_now";

            // video
            //异常发生避免重复打点
            public const string VIDEO_INTERVIEW_TIP_NUMBER = "video_interview_tip_number";

            //异常提示-点击师范
            public const string VIDEO_INTERVIEW_TIP_CLICK = "video_interview_tip_click";

            //面试按钮点击
            public const string VIDEO_INTERVIEW_BUTTON_CLICK = "video_interview_button_click";

            //面试邀请视频来电数量
            public const string VIDEO_INTERVIEW_RECEIVECALL_NUMBER = "video_interview_receivecall";

            //面试状态-面试完成状态
            public const string VIDEO_INTERVIEW_FINISH_RECEIVECALL = "video_interview_finish_receivecall";

            //---- 简历模块加载相 ----------
            public const string TOOLTIP_HAVE_RESUME = "tooltip_have_resume"; // 有简历

            /// <summary>
            /// This key and TOOLTIP_HAVE_RESUME differ only in the have/without segment. The
            /// tooltip_ prefix keeps them apart from RESUME_HAVE_RESUME and RESUME_WITHOUT_RESUME
            /// below, so tooltip statistics and panel-tag statistics land under separate names even
            /// though their labels are close.
            /// </summary>
            public const string TOOLTIP_WITHOUT_RESUME = "tooltip_without_resume"; // 求简历

            //---- [050] 简历模块左侧附件简历相关 --------
            public const string RESUME_MODULE_OPEN = "resume_module_open"; // 简历模块展开

            /// <summary>
            /// Every value from RESUME_MODULE_OPEN down to RESUME_RELOADING begins with resume_. So
            /// do earlier keys such as RESUME_TIP, RESUME_KEEPON and RESUME_ADD_CALL_NUMBER, so
            /// filtering recorded events by the resume_ prefix mixes this panel's events with the
            /// notification and refresh ones.
            /// </summary>
            public const string RESUME_MODULE_CLOSE = "resume_module_close"; // 简历模块收起

            /// <summary>
            /// Together with RESUME_WITHOUT_RESUME this forms a have/without pair for the expanded
            /// resume tag. If each expansion records exactly one of the two, their counts add up to
            /// the number of expansions; for example, 30 and 10 give 40.
            /// </summary>
            public const string RESUME_HAVE_RESUME = "resume_have_resume"; // 简历标签-下方展开-有简历附件

            public const string RESUME_WITHOUT_RESUME = "resume_without_resume"; // 简历标签-下方展开-无简历附件

            /// <summary>
            /// Like every constant in these key classes, this is const, so the compiler copies the
            /// value into each referencing assembly. Changing it alters what those assemblies
            /// record only after they are rebuilt.
            /// </summary>
            public const string RESUME_DOWNLOAD_SECRET_SHOW = "resume_download_secret_show"; // 加密-下载按钮展示

            /// <summary>
            /// Show keys such as this one and RESUME_DOWNLOAD_SECRET_SHOW count displays, while
            /// RESUME_SECRET_BTN_CLICK counts clicks. The two can be read as a ratio; for example,
            /// 200 shows and 50 clicks is 25%.
            /// </summary>
            public const string RESUME_SEND_SECRET_SHOW = "resume_send_secret_show"; // 加密-发送按钮展示

            public const string RESUME_CONTACT_BTN_SHOW = "resume_contact_btn_show"; // 联系攻略-底部按钮展示

            /// <summary>
            /// RESUME_SECRET_ABNORMAL and RESUME_SECRET_DUE give the encrypted-attachment path two
            /// separate failure keys, so each condition is counted under its own name and neither
            /// needs an ex1–ex5 argument to tell them apart.
            /// </summary>
            public const string RESUME_SECRET_ABNORMAL = "resume_secret_abnormal"; // 加密 简历收集点位异常

            public const string RESUME_SECRET_DUE = "resume_secret_due"; // 加密 附件丢失

            /// <summary>
            /// This is the click counterpart to the two _secret_show keys above. Its value puts
            /// secret before btn_click, so a suffix match on _show does not catch it.
            /// </summary>
            public const string RESUME_SECRET_BTN_CLICK = "resume_secret_btn_click"; // 加密 发送附件按钮点击

            /// <summary>
            /// RESUME_LOAD_FAIL and RESUME_RELOADING are separate keys for a failed load and for
            /// the reload click. Their names share no suffix, so relating a retry to the failure it
            /// follows has to come from when they were recorded or from extra arguments, not from
            /// the keys.
            /// </summary>
            public const string RESUME_LOAD_FAIL = "resume_load_fail"; // 简历加载失败

            public const string RESUME_RELOADING = "resume_reloading"; // 简历点击重新加载

            //未读筛选数量；选择未读筛选项个数
            public const string FILTER_UNREAD_DATA = "filer_unread_data";
            //标签筛选；选择标签筛选项个数
            public const string FILTER_MARK_SELECT = "filer_mark_select";
            //职位筛选；选择职位筛选项个数
            public const string FILTER_TOTALPOSITION_SELECT = "filer_totalPosition_select";

            //im好朋友列表点击数打点
            public const string IMLIST_SELECT = "imList_select";
            /// <summary>
            /// This value is lowercase like most keys, whereas IMLIST_SELECT just above and
            /// FILTER_TOTALPOSITION_SELECT keep capitals in theirs (imList_select,
            /// filer_totalPosition_select). Where keys are matched case-sensitively, those two must
            /// be queried with that exact casing.
            /// </summary>
            public const string EMOJI_CLICK = "emoji_click";
            //im【聊天切换】查找对话标签过滤
            public const string USERMARK_SELECT = "usermark_select";

            //im【聊天切换】点击标签切换聊天标签
            public const string USERMARK_SELECT_ITEM = "usermark_select_item";

            //im【聊天框】发送消息按钮点击（包括 enter 触发）
            public const string MESSAGE_SEND = "message_send";

            //im【聊天框】点击输入框左侧快捷回复文字标签
            public const string FAST_REPLY_CLICK = "fast_reply_click";

            //im【聊天框】点击快捷回复卡片某条常用语卡片
            public const string FAST_REPLY_CLICK_ITEM = "fast_reply_click_item";

            //im【聊天框】点击快捷回复卡片下的 【设置】文字
            public const string FAST_REPLY_CLICK_SET = "fast_reply_click_set";

            //im【聊天框-快捷设置】点击关闭
            public const string FAST_REPLY_SETTING_CLOSE_CLICK = "fast_reply_setting_close_click";

            //im【聊天框-快捷设置】点击 【新增】
            public const string FAST_REPLY_SETTING_ADD_CLICK = "fast_reply_setting_add_click";

            //im【聊天框-快捷设置】点击【 新增 title 文案域】中 【保存】
            public const string FAST_REPLY_SETTING_ADD_SAVE_CLICK = "fast_reply_setting_add_save_click";

            //im【聊天框-快捷设置】点击【 新增 title 文案域】中 【取消】
            public const string FAST_REPLY_SETTING_ADD_CANCEL_CLICK = "fast_reply_setting_add_cancel_click";

            //im【聊天框-快捷设置】点击【 删除】
            public const string FAST_REPLY_SETTING_DELETE_CLICK = "fast_reply_setting_delete_click";

            //im【聊天框-快捷设置】点击删除浮窗 【　取消】
            public const string FAST_REPLY_SETTING_DELETE_ALERT_CANCEL_CLICK = "fast_reply_setting_delete_alert_cancel_click";

            //im【聊天框-快捷设置】点击删除浮窗【　删除】
            public const string FAST_REPLY_SETTING_DELETE_ALERT_DELETE_CLICK = "fast_reply_setting_delete_alert_delete_click";

            //im【聊天框-快捷设置】点击【 编辑 文案域】
            public const string FAST_REPLY_SETTING_EDIT_CLICK = "fast_reply_setting_edit_click"; // fast_reply_setting_edit_click

            //im【聊天框-快捷设置】点击【 编辑 文案域】中 【保存】
            public const string FAST_REPLY_SETTING_EDIT_SAVE_CLICK = "fast_reply_setting_edit_save_click";

            //im【聊天框-快捷设置】点击【 编辑 文案域】中 【取消】
            public const string FAST_REPLY_SETTING_EDIT_CANCEL_CLICK = "fast_reply_setting_edit_cancel_click";

            //im-访客卡片-聊天自动回复事件打点
            public const string CHAT_AUTO_REPLY = "chat_auto_reply";

            //im-访客卡片-职位卡片
            public const string CHAT_POSITIONCARD_CLICK = "chat_postion_card_click";

            //im-访客卡片-面试卡片
            public const string CHAT_INTERVIEWCARD_CLICK = "chat_interview_card_click";

            //退出登录-客户端踢掉
            public const string LOGIN_OUT_KITOUT = "login_out_kitout";

            //退出登录-端外退出
            public const string LOGIN_OUT_OTHER = "login_out_other";

            //退出登录-账户切换
            public const string LOGIN_OUT_USERSELF = "login_out_userself";

            //退出登录-账户切换
            public const string LOGIN_OUT_MAINWINDOW_CLICK = "login_out_mainwindow_click";

            //退出登录-账户切换
            public const string LOGIN_OUT_MENU_CLICK = "login_out_menu_click";

        }
    }
