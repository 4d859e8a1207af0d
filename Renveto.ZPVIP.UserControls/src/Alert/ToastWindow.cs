using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Renveto.ZPVIP.UserControls.Alert
{
	/// <summary>
	/// ToastWindow.xaml 的交互逻辑
	/// </summary>
	public partial class ToastWindow : Window
	{
		private System.Timers.Timer timer;

		/// <summary>
		/// 倒计时关闭
		/// </summary>
		/// <param name="msg">提示信息</param>
		/// <param name="milliseconds">倒计时，单位毫秒</param>
		public static void Show(String msg, int milliseconds)
		{
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}
			// Zero or negative durations fall back to the 3000 ms default.
			if (milliseconds <= 0)
			{
				milliseconds = 3000;
			}
			// The window must be built on the UI thread, so this overload is callable from any
			// thread.
			Utils.Utils.InvokeOnUIThread(() =>
			{
				var window = new ToastWindow(msg, milliseconds);
				window.Show();
			});
		}

		/// <summary>
		/// 倒计时默认3秒关闭
		/// </summary>
		/// <param name="msg"></param>
		public static void Show(String msg)
		{
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}
			Utils.Utils.InvokeOnUIThread(() =>
			{
				var window = new ToastWindow(msg, 3000);
				window.Show();
			});
		}

		public static void Show(String msg, Window owner)
		{
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}
			Utils.Utils.InvokeOnUIThread(() =>
			{
				var window = new ToastWindow(msg, 3000);
				// A null owner still shows the toast, just without centring.
				if (owner != null)
				{
					window.Owner = owner;
					window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				}
				window.Show();
			});
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="msg">提示信息</param>
		/// <param name="milliseconds">倒计时,毫秒为单位</param>
		private ToastWindow(String msg, int milliseconds)
		{
			this.InitializeComponent();

			if (msg.Length == 0)
			{
				this.Hide();
			}
			else
			{
				txtMessage.Text = msg;

				timer = new System.Timers.Timer(milliseconds);
				timer.Elapsed += timer_Elapsed;
				timer.Start();
			}
		}

		void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Elapsed fires on a pool thread and repeats by default, so stopping first makes the
			// toast close only once.
			timer.Stop();
			timer.Dispose();
			//回到 UI 线程去执行操作
			//直接赋值不能直接在其他线程使用这个UI元素
			this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
			{
				this.Close();
			});
		}
	}
}
