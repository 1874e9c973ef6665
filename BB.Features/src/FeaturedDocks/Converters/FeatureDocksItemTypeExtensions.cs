/*
 * Maps the string type names of featured dock items to ItemType. Matching is exact and
 * case-sensitive, and any unmatched string, including null, falls back to ItemType.City.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks.Converters
{
  public static class FeatureDocksItemTypeExtensions
  {
    public static ItemType ToItemType(this string stringType)
    {
      switch (stringType)
      {
        case "chef":
        return ItemType.Chef;
        case "album":
        return ItemType.Album;
        case "metaChallenge":
        return ItemType.MetaChallenge;
        case "playerTournament":
        return ItemType.PlayerTournament;
        // The string saveUp maps to ScratchCards; no member carries the same name as this string.
        case "saveUp":
        return ItemType.ScratchCards;
        case "blast":
        return ItemType.Blast;
        case "dice":
        return ItemType.Dice;
        case "coloring":
        return ItemType.Coloring;
        case "craft":
        return ItemType.Craft;
        case "hiddenObjects":
        return ItemType.HiddenObjects;
        case "pickPack":
        return ItemType.PickPack;
        case "pickCrab":
        return ItemType.PickCrab;
        case "pvp":
        return ItemType.Pvp;
        default:
        return ItemType.City;
      }
    }
    
  }
}
