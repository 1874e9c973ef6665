/*
 * Shares plain text through the system share sheet. It builds an ACTION_SEND intent with the
 * subject and text and wraps it in a chooser titled by the caller.
 */
using Android.App;
using Android.Content;
using BB.Features.TextCommunicator;

namespace BB.XA
{
    public class AndroidTextCommunicator : ITextCommunicator
    {
        private readonly Activity _activity;

        public AndroidTextCommunicator(Activity activity)
        {
            _activity = activity;
        }

        public void SendOthers(string title, string subject, string text)
        {
            var share = new Intent();
            share.SetAction(Intent.ActionSend);
            share.PutExtra(Intent.ExtraSubject, subject);
            share.PutExtra(Intent.ExtraText, text);
            share.SetType("text/plain");

            // Wrapping the intent in a chooser shows the picker every time instead of reusing a
            // default app.
            StartActivity(Intent.CreateChooser(share, title));
        }

        private void StartActivity(Intent intent)
        {
            try
            {
                _activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException e)
            {
                // If no app handles the share, an error is logged and the exception does not reach
                // the caller.
                Log.Error("StartActivity Error.", e);
            }
        }

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("AndroidTextCommunicator");
    }
}
