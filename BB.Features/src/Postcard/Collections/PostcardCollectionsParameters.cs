/*
 * Plain field bag read by the collections controller: the popup to fill, the tier with its
 * one-tier and bonus flags, and the collection type that picks a card or puzzle tier.
 */
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Postcard.Views;

namespace BB.Features.Postcard.Collections
{
    internal class PostcardCollectionsParameters
    {
        public bool IsBonus;
        public IPostcardPopup Popup;
        public bool HasOneTier;
        public ITier Tier;
        public CityCategory Category;
        public CollectionType CollectionType;
    }
}
