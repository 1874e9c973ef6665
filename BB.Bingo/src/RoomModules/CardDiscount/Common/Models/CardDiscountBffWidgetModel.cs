using System;

namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    internal class CardDiscountBffWidgetModel
    {
        public readonly string Percent;
        public readonly bool UpTo;
        public readonly DateTime ExpirationTime;
        public readonly ModeBadgeSettingsModel[] ModeBadgeSettingsModels;

        public CardDiscountBffWidgetModel(string percent, bool upTo, DateTime expirationTime, ModeBadgeSettingsModel[] modeBadgeModels)
        {
            Percent = percent;
            UpTo = upTo;
            ModeBadgeSettingsModels = modeBadgeModels;
            ExpirationTime = expirationTime;
        }
        
        /// <summary>
        /// Compares local Time.Now with the server-adjusted expiration time; equality counts as
        /// expired.
        /// </summary>
        public bool IsExpired => Time.Now >= ExpirationTime;

        public BffWidgetStatus GetWidgetStatus(int modeIndex)
        {
            return ModeBadgeSettingsModels[modeIndex].BffWidgetStatus;
        }
    }

    // Important for 2 payment distributions + per purchase per mode discount. 
    // In that case we need more context to handle more than 1 purchase button.
    // For example - discount for this purchase button should show glow and discount for other purchase button shouldn't show glow.
    internal class CardDiscountBundleDiscountModel : Bingo.RoomBasis.Bff.Common.Models.BundleDiscount
    {
        public CardDiscountBundleDiscountModel(bool isSale, bool isFreeRound, int sale, BundleDiscountContextModel cardDiscountContext) : base(isSale, isFreeRound, sale)
        {
            CardDiscountContext = cardDiscountContext;
        }
        
        public BundleDiscountContextModel CardDiscountContext { get; }
    }
}
