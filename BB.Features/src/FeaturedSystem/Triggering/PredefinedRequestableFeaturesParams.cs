/*
 * Named, ready-made request parameters, each wrapping one event trigger. Every property is
 * expression-bodied, so each read builds a new RequestableFeaturesParams instead of returning a
 * shared object.
 */
namespace BB.Features.FeaturedSystem.Triggering
{
    using Features;

    public static class PredefinedRequestableFeaturesParams
    {

        public static RequestableFeaturesParams ShowEliteBenefits => new RequestableFeaturesParams(EventTrigger.ShowEliteBenefits);


        public static RequestableFeaturesParams FacebookLimitedNotification => new RequestableFeaturesParams(EventTrigger.FacebookLimitedNotification);
        
        /// <summary>
        /// The property names here differ from their triggers: the invite and request-item variants
        /// map to FacebookLimitedInviteNotification and FacebookLimitedRequestItemNotification.
        /// </summary>
        public static RequestableFeaturesParams TryInviteWhenFacebookLimitedNotification => new RequestableFeaturesParams(EventTrigger.FacebookLimitedInviteNotification);
        public static RequestableFeaturesParams TryRequestItemWhenFacebookLimitedNotification => new RequestableFeaturesParams(EventTrigger.FacebookLimitedRequestItemNotification);
        
        public static RequestableFeaturesParams EliteBoostPurchase => new RequestableFeaturesParams(EventTrigger.EliteBoostPurchase);
        public static RequestableFeaturesParams EliteBoostPurchaseFirst => new RequestableFeaturesParams(EventTrigger.EliteBoostPurchaseFirst);
    }
}
