/*
 * Writes and reads plain text on the system clipboard. ClipboardManager is fetched from the
 * context on every call.
 */
using System.Threading.Tasks;
using Android.Content;
using BB.Environment;

namespace BB.XA
{
    public class AndroidClipboard : IClipboard
    {
        private readonly Context _context;

        public AndroidClipboard(Context context)
        {
            _context = context;
        }

        public void Set(string text)
        {
            var clipboard = (ClipboardManager)_context.GetSystemService(Context.ClipboardService);
            // "AndroidClipboard" is only the clip's label; the copied content is text.
            var clip = ClipData.NewPlainText("AndroidClipboard", text);
            clipboard.PrimaryClip = clip;
        }

        public Task<string> GetAsync()
        {
            var clipboard = (ClipboardManager)this._context.GetSystemService(Android.Content.Context.ClipboardService);

            // Check if the clipboard has text and return it, otherwise return null
            if (clipboard.HasPrimaryClip && clipboard.PrimaryClipDescription.HasMimeType("text/plain")) {
                // Only the first item of the clip is returned. The read is synchronous and wrapped
                // in an already completed task.
                return Task.FromResult(clipboard.PrimaryClip.GetItemAt(0).Text);
            }

            // Null means the clipboard is empty or holds something other than plain text.
            return Task.FromResult<string>(null);
        }
    }
}
