/*
 * Opens a URI in whichever app handles ACTION_VIEW, adding an http scheme when the input has none.
 */
using Android.Content;
using Android.Net;
using BB.Environment;

namespace BB.XA
{
    internal class AndroidBrowser : IBrowser
    {
        private readonly Context _context;
        public AndroidBrowser(Context context)
        {
            _context = context;
        }
        
        public void BrowseUri(string uri)
        {
            var parsedUri = Uri.Parse(uri);
            if (string.IsNullOrEmpty(parsedUri.Scheme))
            {
                parsedUri = Uri.Parse("http://" + uri);
            }

            // If no app handles the intent, nothing is opened and the caller gets no error.
            try
            {
                _context.StartActivity(new Intent(Intent.ActionView, parsedUri));
            }
            catch (ActivityNotFoundException)
            {
                // If no application can handle the intent, don't start it
            }
        }
    }
}
