/*
 * Schedules local notifications as one-time WorkManager jobs that run the worker type TService
 * after each notification's delay, with the message passed as string input data. Every job carries
 * one shared tag, so CancelAll removes all of them at once without tracking individual requests.
 * Failures are caught and logged per notification, so one bad entry does not stop the rest from
 * being scheduled.
 */
namespace BB.App.Android.Notifications
{
    using System;
    using System.Collections.Generic;
    using AndroidX.Work;
    using BB.Environment;
    using BB.XA.Notifications;
    using Core;
    using Java.Util;
    using Java.Util.Concurrent;
    using XLog;

    public class AndroidLocalNotificationsScheduler<TService> : ILocalNotificationsScheduler where TService : Worker
    {
        /// <summary>
        /// Shared tag on every request enqueued by Schedule; CancelAllWorkByTag finds the jobs
        /// through it.
        /// </summary>
        private const string LocalNotificationsTag = "LocalNotificationsTag";
        
        private static readonly Logger Log = LogManager.Default.GetLogger("AndroidLocalNotificationsScheduler");

        public void Schedule(LocalNotification[] scheduledNotifications)
        {
            // Read once before the loop and used only to log an approximate absolute delivery time
            // in epoch milliseconds.
            var calendar = Calendar.Instance;
            
            foreach (var notification in scheduledNotifications)
            {
                try
                {
                    // Some devices ignore alarm setting
                    // if it is set in less than 1000 ms from now. Hence delay the
                    // notification to 10s
                    var timeSpan = notification.DeliveryTime - DateTime.Now;
                    // Example: delivery in 400 ms becomes 10000 ms. A time already in the past
                    // gives a negative delay, which is passed through unchanged.
                    var delayInMilliseconds = (long)(timeSpan.TotalMilliseconds >= 0 && timeSpan.TotalMilliseconds < 1000 ? 10000 : timeSpan.TotalMilliseconds);

                    var workRequest = OneTimeWorkRequest.Builder
                                                        .From<TService>()
                                                        .AddTag(LocalNotificationsTag)
                                                        .SetInitialDelay(delayInMilliseconds, TimeUnit.Milliseconds)
                                                        .SetInputData(ConvertDictionaryOfStringsToData(notification.Message.ToDictionary()))
                                                        .Build();

                    WorkManager.Instance.Enqueue(workRequest);
                    
                    // The logged time is the calendar's milliseconds at loop start plus the
                    // computed delay, not DeliveryTime itself, so it reflects any 10 s adjustment.
                    Log.Info($"Scheduled notification at {calendar.TimeInMillis + delayInMilliseconds}ms with message '{notification.Message}'");
                }
                catch (Exception exception)
                {
                    Log.Error("Failed to set alarm for notification", exception);
                }
            }
        }

        public void CancelAll()
        {
            try
            {
                WorkManager.Instance.CancelAllWorkByTag(LocalNotificationsTag);
            }
            catch (Exception exception)
            {
                Log.Error("Failed to cancel job for notification", exception);
            }
        }

        /// <summary>
        /// Copies each key/value pair into WorkManager Data, which the worker later receives as its
        /// InputData; only string values are supported.
        /// </summary>
        private static Data ConvertDictionaryOfStringsToData(IDictionary<string, string> dictionary)
        {
            var dataBuilder = new Data.Builder();
            
            foreach (var (key, value) in dictionary)
            {
                dataBuilder.PutString(key, value);
            }

            return dataBuilder.Build();
        }
    }
}
