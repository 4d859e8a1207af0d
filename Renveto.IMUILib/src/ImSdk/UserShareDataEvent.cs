/*
 * Buffers fetched user data and publishes it to the UI through a Prism event in batches of at most
 * ten. A call that leaves one to ten items buffered publishes the whole buffer at once. A larger
 * buffer starts a two-second timer that publishes ten items per tick until the rest fits in one
 * batch, and then the timer stops itself. One instance is shared through CreateInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Renveto.IMUILib.ImSdk.Helpers;
using WChatSDKLib.IM.UserInfoData;
using CommonServiceLocator;
using Prism.Events;
namespace Renveto.IMUILib.ImSdk
{
    public class UserShareDataEvent
    {
        private static bool isTimerAction = false;
        private static readonly object locker = new object();
        private static DispatcherTimer broadcastTimer;

        private static UserShareDataEvent _instance;
        public List<UserData> dataList { get; set; }

        private UserShareDataEvent(){
            dataList = new List<UserData>();
            broadcastTimer = new DispatcherTimer();
            broadcastTimer.Interval = TimeSpan.FromSeconds(2);
            broadcastTimer.Tick += BroadcastTimerAction;
            broadcastTimer.IsEnabled = true;
            // Setting IsEnabled to true starts the timer and Stop halts it at once, so
            // construction leaves the timer idle with its tick handler attached.
            broadcastTimer.Stop();
        }

        /// <summary>
        /// Creates the instance once under the lock. The outer check skips the lock once the
        /// instance exists.
        /// </summary>
        public static UserShareDataEvent CreateInstance() {
            if (_instance == null) {
                lock (locker) {
                    if (_instance == null) {
                        _instance = new UserShareDataEvent();
                    }
                }
            }

            return _instance;
        }

        public void addUserData(List<UserData> datas) {
            dataList.AddRange(datas);
            // Example: with the timer idle, adding 3 items publishes them and empties the buffer,
            // while adding 25 starts the timer, which then publishes 10, 10 and 5 on three ticks.
            // While the timer runs, an add that leaves ten or fewer items publishes them directly
            // and stops the timer.
            if (dataList.Count <= 10 && dataList.Count > 0) {
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<UpdateUserDataEvent>().Publish(dataList);
                dataList.Clear();
                if (isTimerAction) {
                    broadcastTimer.Stop();
                    isTimerAction = false;
                }
            }
            //大于十个需要一只执行
            else if (dataList.Count > 10 && !isTimerAction) {
                broadcastTimer.Start();
                isTimerAction = true;
            }
        }

        private void BroadcastTimerAction(object sender,EventArgs e) {
            List<UserData> batch;
            if (dataList.Count > 10)
            {
                batch = dataList.Take(10).ToList();
                dataList.RemoveRange(0, 10);
            }
            else {
                // When ten or fewer items remain, including none, the remainder is published as
                // the last batch and the timer stops.
                batch = dataList.ToList();
                dataList.RemoveRange(0, dataList.Count);
                if (isTimerAction) {
                    broadcastTimer.Stop();
                    isTimerAction = false;
                }
            }
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<UpdateUserDataEvent>().Publish(batch);
        }
    }

    public class UpdateUserDataEvent : PubSubEvent<List<UserData>>
    {
    }
}
