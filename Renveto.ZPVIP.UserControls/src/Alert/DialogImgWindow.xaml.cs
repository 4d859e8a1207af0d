/*
 * Shows an image in a dialog window with a title, an optional checkbox and an OK button, all set
 * once from the constructor. Each private property writes to its XAML-named control and skips the
 * write when that control is null. Clicking OK hides the window and hands the checkbox state to
 * the optional callback.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Renveto.ZPVIP.UserControls.Alert
{
    /// <summary>
    /// 图片弹窗
    /// </summary>
    public partial class DialogImgWindow
    {
        /// <summary>
        /// Set only when ImgImage exists, so it stays null if the image control is missing.
        /// </summary>
        private Uri _imgUri;

        private readonly Action<bool?> _cbUserCheckResult;

        /// <summary>
        /// 对话框标题
        /// </summary>
        private string DialogTitle
        {
            get { return ImgTitle?.Text; }
            set
            {
                if (ImgTitle != null)
                {
                    ImgTitle.Text = value;
                }
            }
        }

        /// <summary>
        /// 图片 uri
        /// </summary>
        private Uri DialogImg
        {
            get { return _imgUri; }
            set
            {
                if (ImgImage == null)
                {
                    return;
                }
                _imgUri = value;
                // A null imgUri makes the BitmapImage constructor throw, which fails the whole
                // dialog constructor.
                ImgImage.Source = new BitmapImage(_imgUri);
            }
        }

        /// <summary>
        /// 对话框用户选择
        /// </summary>
        private string DialogUserCheckBox
        {
            get { return ImgUserCheckBox?.Content?.ToString(); }
            set
            {
                if (ImgUserCheckBox != null)
                {
                    // Null or empty text hides the checkbox but keeps its Content; Hidden still
                    // reserves its layout space, unlike Collapsed.
                    if (string.IsNullOrEmpty(value))
                    {
                        ImgUserCheckBox.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ImgUserCheckBox.Visibility = Visibility.Visible;
                        ImgUserCheckBox.Content = value;
                    }
                }
            }
        }

        /// <summary>
        /// 对话框确定按钮
        /// </summary>
        private string DialogOkBtn
        {
            get { return ImgOkBtn?.Content?.ToString(); }
            set
            {
                if (ImgOkBtn != null)
                {
                    ImgOkBtn.Content = value;
                }
            }
        }

        /// <summary>
        /// 图片弹窗
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="imgUri">图片uri</param>
        /// <param name="checkBoxText">用户选择框文案</param>
        /// <param name="okBtnText">确定按钮文案</param>
        /// <param name="cbUserCheckResult">用户结果回调</param>
        public DialogImgWindow(string title, Uri imgUri, string checkBoxText, string okBtnText, Action<bool?> cbUserCheckResult = null)
        {
            // Must run before the setters below, or the named controls are still null and every
            // setter silently does nothing.
            InitializeComponent();
            _cbUserCheckResult = cbUserCheckResult;
            DialogTitle = title;
            DialogImg = imgUri;
            DialogUserCheckBox = checkBoxText;
            DialogOkBtn = okBtnText;
        }

        private void ImgOkBtnClick(object sender, RoutedEventArgs e)
        {
            // Hide keeps the window object alive rather than closing it; the callback runs after
            // it is hidden.
            Hide();
            // Yields null if the checkbox control is absent or in its indeterminate state.
            _cbUserCheckResult?.Invoke(ImgUserCheckBox?.IsChecked);
        }
    }
}
