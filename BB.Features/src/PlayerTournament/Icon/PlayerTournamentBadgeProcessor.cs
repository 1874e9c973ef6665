/*
 * Mirrors player tournament icon items into the featured docks badge repository. Update turns the
 * item's type into a dock ItemType and its flag type into a badge type, then stores a badge model
 * under the pair of item type and string_id. Remove deletes the entry under that same pair. Both
 * methods convert the type the same way, so an item that was updated and later removed addresses
 * one entry.
 */
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.PlayerTournament.Icon
{
    public class PlayerTournamentBadgeProcessor : IPlayerTournamentBadgeProcessor
    {
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        
        public PlayerTournamentBadgeProcessor(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public void Update(PlayerTournamentIconItemDto item)
        {
            ItemType itemType = FeatureDockItemTypeExtensions.ToItemType(item.type);
            
            // Only the badge type comes from the item. Every other badge field is null and the
            // state is Default, so the stored model has no counter, bonus, progress bar or mission
            // data.
            FeaturedDocksDataModel dataModel = new FeaturedDocksDataModel(badgeType: CardInfo.ToBadgeType(item.data.flag_type),
                counter: null, additionalItemType: null, bonus: null, goldenPantry: null, progressBar: null,
                badgeState: CardInfo.BadgeState.Default, currentMission: null,
                gardenStatus: null, chefMissionStatus: null);
            // The key is the converted item type plus string_id. Remove must get an item with the
            // same type and string_id to reach this entry.
            _featuredDocksBadgeDataRepository.Update(itemType, item.string_id, dataModel);
        }

        public void Remove(PlayerTournamentIconItemDto item)
        {
            ItemType itemType = FeatureDockItemTypeExtensions.ToItemType(item.type);
            _featuredDocksBadgeDataRepository.Remove(itemType, item.string_id);
        }
    }
}
