/*
 * Shows a cancelable Yes/No exit dialog and returns the answer as a Task<bool>: Yes completes it
 * with true, while No or cancelling completes it with false.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BB.XA.Callbacks;

namespace BB.XA
{
    public class AndroidApplicationExit : Environment.IApplicationExit
    {
        private readonly Context _context;

        public AndroidApplicationExit(Context context)
        {
            _context = context;
        }

        public Task<bool> PromptExitAsync()
        {
            var tcs = new TaskCompletionSource<bool>();

            var builder = new AlertDialog.Builder(_context);
            builder.SetMessage("Are you sure you want to exit the application?");
            builder.SetTitle("Exit Bingo Blitz?");
            // TrySetResult lets whichever listener fires first decide the result; any later call
            // is ignored rather than throwing.
            builder.SetPositiveButton("Yes", new DialogEventListener(() => { tcs.TrySetResult(true); }));
            builder.SetNegativeButton("No", new DialogEventListener(() => { tcs.TrySetResult(false); }));
            builder.SetCancelable(true);
            builder.SetOnCancelListener(new DialogEventListener(() => { tcs.TrySetResult(false); }));
            builder.Create().Show();

            // Returned before the user answers; the task completes only when a button is pressed
            // or the dialog is cancelled.
            return tcs.Task;
        }
    }
}
