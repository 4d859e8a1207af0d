/*
 * A window shown after a finished download that lets the user apply the update now or on the next
 * start. Both choices first record the cached package.
 */
using System.Windows;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
	/// <summary>
	/// UpdateComplete.xaml 的交互逻辑
	/// </summary>
	public partial class UpdateComplete : Window
	{
		public UpdateComplete()
		{
			InitializeComponent();
			WindowUtils.DragMoveEnable(this);
		}

		private void RestartMainApp(object sender, RoutedEventArgs e)
		{
			// CacheUpdate writes the info file that the updater reads. It shuts the app down
			// itself if required update values are missing.
			UpdateManager.CacheUpdate();

			UpdateManager.RunUpdateClient(UpdateClientType.UpdateClientType_Newest);

			App.Current.Shutdown();

            Renveto.ZPVIP.Protocol.ZLog.Log.Trace("update_complete_now");
		}

		private void UpdateWhenNextStart(object sender, RoutedEventArgs e)
		{
			// Only the info file is written here. On the next start, CheckLocalVersion finds it
			// and CheckAutoUpdate launches the updater.
			UpdateManager.CacheUpdate();
			this.Close();
            Renveto.ZPVIP.Protocol.ZLog.Log.Trace("update_complete_next");
		}
	}
}
