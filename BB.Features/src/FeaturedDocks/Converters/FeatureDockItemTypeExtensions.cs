/*
 * Maps the server's item type strings to the ItemType enum.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks.Converters
{
    public static class FeatureDockItemTypeExtensions
    {
        public static ItemType ToItemType(this string stringType)
        {
            // Matching is exact and case-sensitive. Any unlisted string, null included, falls
            // through to ItemType.City. The string and the enum name need not match: "saveUp", for
            // example, yields ScratchCards.
            switch (stringType)
            {
                case @"chef": return ItemType.Chef;
                case @"album": return ItemType.Album;
                case @"metaChallenge": return ItemType.MetaChallenge;
                case @"playerTournament": return ItemType.PlayerTournament;
                case @"saveUp": return ItemType.ScratchCards;
                case @"blast": return ItemType.Blast;
                case @"dice": return ItemType.Dice;
                case @"coloring": return ItemType.Coloring;
                case @"craft": return ItemType.Craft;
                case @"hiddenObjects": return ItemType.HiddenObjects;
                case @"pickPack": return ItemType.PickPack;
                case @"pickCrab": return ItemType.PickCrab;
                case @"pvp": return ItemType.Pvp;
                default: return ItemType.City;
            }
        }
    }
}
