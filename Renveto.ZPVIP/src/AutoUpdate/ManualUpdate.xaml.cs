/*
 * A window that starts downloading the update package as soon as it opens and shows the download
 * progress. If the download completes, it hands off to the completion window. If the download
 * fails or the user cancels, it deletes the update cache.
 */
using System.Windows;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
	/// <summary>
	/// ManualUpdate.xaml 的交互逻辑
	/// </summary>
	public partial class ManualUpdate : Window
	{
		public ManualUpdate()
		{
			InitializeComponent();
			WindowUtils.DragMoveEnable(this);
			// The first callback shows the percentage, so a value of 42 displays "42%" and moves
			// the bar to 42. The second callback receives whether the download finished.
			Downloader.DownloadPlatform((progress) => {
				TitleView.Text = $"{progress.ToString()}%";
				ProgressView.Value = progress;
			}, (complete) =>{
				if (complete)
				{
					UpdateComplete update = new UpdateComplete();
					update.Show();
					update.Activate();
					// The completion window is made the application's main window before this
					// window closes, so the update flow keeps a main window.
					System.Windows.Application.Current.MainWindow = update;
					this.Close();
				}
				else
				{
					UpdateManager.ClearCacheFiles();
					this.Close();
				}
			});
		}

		/// <summary>
		/// The window is only minimized, so the download started in the constructor keeps running.
		/// </summary>
		private void UpdateInBackgroud(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Minimized;
		}

		private void UpdateCancel(object sender, RoutedEventArgs e)
		{
			// ClearCacheFiles also cancels the download in progress before it deletes the cache
			// folder.
			UpdateManager.ClearCacheFiles();
			this.Close();
		}
	}
}
