/*
 * Display data for one bundle: cards, price and chest, plus shadow cards, which show only when
 * IsShadowCardsVisible is set.
 */
using BB.Features.City.Models;

namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class BundleModel
    {
        public int BundleId;
        public int CardAmount;
        public int Price;
        public string Description;
        public ChestModel Chest;
        public bool IsShadowCardsVisible;
        public int ShadowCardsCount;
        public int Level;
        public CollectionType CollectionType;
    }
}
