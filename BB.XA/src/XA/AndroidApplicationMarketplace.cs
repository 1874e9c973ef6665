/*
 * Base for store-specific marketplaces. Subclasses supply a link template and a name. Rate and
 * update requests both open the formatted store URL with an ACTION_VIEW intent.
 */
using Android.Content;
using Android.Content.PM;
using Android.Net;
using BB.Environment;

namespace BB.XA
{
    public abstract class AndroidApplicationMarketplace : IApplicationMarketplace
    {
        private readonly Context _context;
        
        public abstract string MarketLinkTemplate { get; }

        public abstract string Name { get; }

        protected AndroidApplicationMarketplace(Context ctx)
        {
            _context = ctx;
        }

        /// <summary>
        /// Replaces {0} in the template with the app's package name. For example, template
        /// "store?id={0}" with package "a.b" gives "store?id=a.b".
        /// </summary>
        protected virtual string MarketUrl => string.Format(MarketLinkTemplate, _context.ApplicationInfo.PackageName);

        public void OpenRatePage()
        {
            var intent = new Intent(Intent.ActionView, Uri.Parse(MarketUrl));
            // If no app can handle the store URL, a warning is logged and the exception does not
            // reach the caller.
            try
            {
                _context.StartActivity(intent);
            }
            catch (ActivityNotFoundException e)
            {
                Log.Warn($"Market application is not installed", e);
            }
        }
        
        public void OpenUpdatePage()
        {
            // The update request opens the same page as rating.
            OpenRatePage();  
        }

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("AndroidApplicationMarketplace");
    }
}
