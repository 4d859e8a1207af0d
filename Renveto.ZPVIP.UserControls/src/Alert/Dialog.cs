/*
 * Static helpers that show a modal message box with a chosen button set and custom button texts.
 * Each method follows the same order: it builds a DialogWindow for the button set, sets texts and
 * an optional owner in the object initializer, calls ShowDialog, and returns the dialog's Result.
 * ShowDialog blocks until the window closes, so Result is read only after the user has left the
 * dialog. Most overloads that take an owner also center the dialog on it. ShowImgDialog differs:
 * it shows a DialogImgWindow, returns nothing, and hands an optional callback to that window.
 */
using System;
using System.Windows;

namespace Renveto.ZPVIP.UserControls.Alert
{
    /// <summary>
    /// 自定义按钮数量、支持更改文案的MsgBox
    /// </summary>
    public static class Dialog
    {
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOK(string messageBoxText)
        {
            // Uses the one-argument DialogWindow constructor, so the caption and button set are
            // whatever that constructor chooses, and no owner is set.
            var dialog = new DialogWindow(messageBoxText);
            dialog.ShowDialog();
            // By this point ShowDialog has returned, so the window is closed and Result holds the
            // value it ended with.
            return dialog.Result;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="messageBoxText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOK(Window owner, string messageBoxText)
        {
            // Unlike the longer owner overloads, this one leaves WindowStartupLocation at the
            // window's own setting, so the dialog is not explicitly centered on the owner.
            var dialog = new DialogWindow(messageBoxText)
            {
                Owner = owner
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="okButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText)
        {
            // Only the OK text is overridden, since the OK button set shows no other buttons.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.OK)
            {
                OkButtonText = okButtonText
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="okButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOK(Window owner, string messageBoxText, string caption, string okButtonText)
        {
            // WPF throws if Owner is set to a window that has never been shown, so the owner
            // passed here must already be visible; CenterOwner then places the dialog over it.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.OK)
            {
                OkButtonText = okButtonText,
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 只有确认按钮，不能关闭
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="okButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOkNoneClose(Window owner, string messageBoxText, string caption, string okButtonText)
        {
            // The nested initializers set Visibility on the existing WindowButtonControl and
            // HeaderLine elements rather than replacing them. Hidden, unlike Collapsed, keeps
            // their layout space, so the header keeps its size while its close controls disappear.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.OK)
            {
                OkButtonText = okButtonText,
                WindowButtonControl = { Visibility = Visibility.Hidden },
                HeaderLine = {Visibility = Visibility.Hidden},
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 确定和取消
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="okButtonText"></param>
        /// <param name="cancelButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText)
        {
            // OKCancel button set; only the OK and Cancel texts apply, and Yes/No texts are left
            // unset.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.OKCancel)
            {
                OkButtonText = okButtonText,
                CancelButtonText = cancelButtonText
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 确定和取消
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="okButtonText"></param>
        /// <param name="cancelButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowOKCancel(Window owner, string messageBoxText, string caption, string okButtonText, string cancelButtonText)
        {
            // Same as the ownerless OKCancel overload, plus an owner and CenterOwner placement, so
            // the owner must already have been shown.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.OKCancel)
            {
                OkButtonText = okButtonText,
                CancelButtonText = cancelButtonText,
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 是和否
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="yesButtonText"></param>
        /// <param name="noButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText)
        {
            // YesNo button set; the result is expected to be Yes or No, read from Result after the
            // window closes.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.YesNo)
            {
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 是和否
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="yesButtonText"></param>
        /// <param name="noButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowYesNo(Window owner, string messageBoxText, string caption, string yesButtonText, string noButtonText)
        {
            // Owner variant of ShowYesNo; placement is centered on the owner window.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.YesNo)
            {
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText,
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 是、否和取消
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="yesButtonText"></param>
        /// <param name="noButtonText"></param>
        /// <param name="cancelButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText)
        {
            // YesNoCancel shows three buttons, so all three texts are supplied.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel)
            {
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText,
                CancelButtonText = cancelButtonText
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 是、否和取消
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="messageBoxText"></param>
        /// <param name="caption"></param>
        /// <param name="yesButtonText"></param>
        /// <param name="noButtonText"></param>
        /// <param name="cancelButtonText"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowYesNoCancel(Window owner, string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText)
        {
            // Owner variant of ShowYesNoCancel with CenterOwner placement.
            var dialog = new DialogWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel)
            {
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText,
                CancelButtonText = cancelButtonText,
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// 只有图片和标题 \ 和确认按钮
        /// </summary>
        /// <param name="checkBoxText"></param>
        /// <param name="okBtnText"></param>
        /// <param name="title"></param>
        /// <param name="imgUri"></param>
        public static void ShowImgDialog(string title, Uri imgUri, string checkBoxText = "不再提示", string okBtnText = "我知道了",Action<bool?> cbUserCheckResult = null,Window owner = null)
        {
            // The checkbox and button texts fall back to their default parameter values when
            // omitted; the callback, possibly null, goes to the window unchanged.
            var dialog = new DialogImgWindow(title, imgUri, checkBoxText, okBtnText, cbUserCheckResult);
            // Without an owner the dialog is centered on the screen; with one it is centered on
            // the owner.
            if (owner != null)
            {
                dialog.Owner = owner;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            // Nothing is returned, so the callback handed to the window is the only channel back
            // to the caller.
            dialog.ShowDialog();
        }
    }
}
