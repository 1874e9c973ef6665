/*
 * WorkManager worker that turns its string input data back into a Bundle and shows it as a
 * standard notification that opens TActivity.
 */
namespace BB.App.Android.Notifications
{
    using global::Android.Content;
    using global::Android.OS;
    using AndroidX.Work;
    using Core.App;

    public class ReminderServiceBase<TActivity> : Worker where TActivity : IActivity
    {
        private readonly int _smallIconResource;
        
        public ReminderServiceBase(Context context, WorkerParameters workerParameters, int smallIconResource) : base(
            context, workerParameters)
        {
            _smallIconResource = smallIconResource;
        }

        public override ListenableWorker.Result DoWork()
        {
            NotificationHandlerManager.ShowNotification<TActivity>(ApplicationContext, ConvertDataOfStringsToBundle(InputData), _smallIconResource,
                StandartNotificationHandler.Handle);
            // Success is reported immediately; ShowNotification is async void, so the notification
            // may still be building when this returns, and its outcome does not affect the result.
            return Result.InvokeSuccess();
        }

        private static Bundle ConvertDataOfStringsToBundle(Data data)
        {
            var bundle = new Bundle();
            
            foreach (var key in data.KeyValueMap.Keys)
            {
                bundle.PutString(key, data.GetString(key));
            }

            return bundle;
        }
    }
}
