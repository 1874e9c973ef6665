/*
 * Gives the Android marketplace base a store link template, whose {0} slot takes an app id, and a
 * display name.
 */
using Android.Content;
using BB.XA;

namespace BB.App.GooglePlay
{
    public class GoogleApplicationMarketplace : AndroidApplicationMarketplace
    {
        public GoogleApplicationMarketplace(Context ctx)
            : base(ctx)
        {
        }

        public override string MarketLinkTemplate => "market://details?id={0}";

        public override string Name => "Google Play";
    }
}
