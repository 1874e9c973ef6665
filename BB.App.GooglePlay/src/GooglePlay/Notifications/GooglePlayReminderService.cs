/*
 * A worker built from AndroidX Work parameters. It reuses ReminderServiceBase with
 * GooglePlayMainActivity as the type argument and a fixed resource id, and adds nothing else.
 */
using Android.Content;
using BB.App.Android.Notifications;
using AndroidX.Work;

namespace BB.App.GooglePlay.Notifications
{
    public class GooglePlayReminderService : ReminderServiceBase<GooglePlayMainActivity>
    {
        public GooglePlayReminderService(Context context, WorkerParameters workerParameters) : base(context, workerParameters, 2131492864)
        {
        }
    }
}
