/*
 * Decorator that moves each scheduler call onto the main thread through MarshalAsync and returns
 * without waiting for it.
 */
using System;
using Monosyne.Threading;

namespace BB.Environment
{
    public class LocalNotificationsSchedulerActiveObjectDecorator : ILocalNotificationsScheduler
    {
        private readonly ILocalNotificationsScheduler _localNotificationsScheduler;
        private readonly IThreadEnvironment _mainThreadEnvironment;

        public LocalNotificationsSchedulerActiveObjectDecorator(
            ILocalNotificationsScheduler localNotificationsScheduler,
            IThreadEnvironment mainThreadEnvironment)
        {
            _localNotificationsScheduler = localNotificationsScheduler;
            _mainThreadEnvironment = mainThreadEnvironment;
        }
        
        /// <summary>
        /// The array reference is captured, so changes the caller makes to it before the queued
        /// call runs are visible to the inner scheduler.
        /// </summary>
        public void Schedule(LocalNotification[] notifications)
        {
            // The result of MarshalAsync is not kept, so callers are not told when, or whether,
            // the inner call finished.
            _mainThreadEnvironment.MarshalAsync(() => _localNotificationsScheduler.Schedule(notifications));
        }

        public void CancelAll()
        {
            _mainThreadEnvironment.MarshalAsync(() => _localNotificationsScheduler.CancelAll());
        }
    }
}
