using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.Work;
using BB.App.Android.Notifications;
using BB.App.GooglePlay.Composition;
using BB.App.GooglePlay.Notifications;
using BB.Environment;
using Firebase.Messaging;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.App.GooglePlay.Tests
{
    public class PushNotificationTests
    {
        private static async Task<Notification> ShownAsync(Context context, string title)
        {
            var notifications = NotificationManager.FromContext(context);
            // Polls every 50 ms for up to 20 seconds, about 400 looks, so a notification posted
            // after the triggering call returns is still found.
            for (var end = DateTime.UtcNow.AddSeconds(20); DateTime.UtcNow < end; await Task.Delay(50))
            {
                // Matches on the title extra only; the first active notification with that title
                // wins.
                var shown = notifications.GetActiveNotifications().Select(n => n.Notification)
                    .FirstOrDefault(n => n.Extras.GetString(Notification.ExtraTitle) == title);
                if (shown != null)
                {
                    return shown;
                }
            }

            // Null after the deadline, which the callers' Assert.NotNull reports as a failure.
            return null;
        }

        [Fact]
        public async Task A_push_message_from_the_regulator_is_shown_as_the_games_notification()
        {
            // The messaging service as Android creates it (the manifest's MESSAGING_EVENT service).
            var service = new GooglePlayFirebaseMessagingService();
            service.OnMessageReceived(new RemoteMessage(new Dictionary<string, string>
            {
                ["source"] = "regulator", ["title"] = "Your daily bonus", ["message"] = "Come back and collect it"
            }));

            var shown = await ShownAsync(service, "Your daily bonus");
            Assert.NotNull(shown);
            Assert.Equal("Come back and collect it", shown.Extras.GetString(Notification.ExtraText));
        }

        [Fact]
        public async Task A_reminder_scheduled_through_the_google_play_module_runs_its_worker_and_shows_it()
        {
            var application = new Application();
            // The container is disposed only when the block ends, after the assertions, so it
            // stays alive while the reminder is pending.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new GooglePlayModule(application).Load(builder);
                builder.Build();

                // A 2-second delay fits well inside ShownAsync's 20-second window.
                container.Resolve<ILocalNotificationsScheduler>().Schedule(new[]
                {
                    new LocalNotification(1, TimeSpan.FromSeconds(2), new LocalNotificationMessage("Free cards", "Your free cards are ready", 1, null))
                });

                var shown = await ShownAsync(application, "Free cards");
                Assert.NotNull(shown);
                Assert.Equal("Your free cards are ready", shown.Extras.GetString(Notification.ExtraText));
            }
        }

        [Fact]
        public void A_reminder_thirty_days_ahead_is_held_back_thirty_days()
        {
            new AndroidLocalNotificationsScheduler<GooglePlayReminderService>().Schedule(new[]
            {
                new LocalNotification(2, TimeSpan.FromDays(30), new LocalNotificationMessage("Monthly cards", "Come back for them", 1, null))
            });

            // The stand-in's WorkManager keeps enqueued work, with its initial delay, until it runs.
            var pending = (System.Collections.IDictionary)typeof(WorkManager).GetField("_pending", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WorkManager.Instance);
            var delayField = typeof(WorkRequest).GetField("InitialDelay", BindingFlags.NonPublic | BindingFlags.Instance);
            lock (pending)
            {
                // Any entry whose delay exceeds 29 days passes, so the check does not rest on the
                // stored delay being exactly 30 days.
                Assert.Contains(pending.Values.Cast<(WorkRequest Request, Timer Timer)>(), e => (TimeSpan)delayField.GetValue(e.Request) > TimeSpan.FromDays(29));
            }
        }
    }
}
