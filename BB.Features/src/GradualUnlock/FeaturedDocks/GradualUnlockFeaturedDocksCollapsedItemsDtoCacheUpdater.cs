/*
 * Trims the Bingo collapsed dock in a featured-docks DTO according to gradual-unlock state, first
 * saving the untrimmed items in the gradual-unlock featured-docks storage. While BonusRooms is
 * Locked, items on the bonus tab are dropped. While SeasonalRooms is not Unlocked and still has
 * FeaturedDocks locked, the whole items array is set to null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocksCollapsedItemsDtoCacheUpdater : IFeaturedDocksDtoCacheUpdater
    {
        private readonly IGradualUnlockRepository _repository;
        private readonly IGradualUnlockFeaturedDocksStorage _storage;
        private readonly IFeaturedDocksSettings _settings;

        public GradualUnlockFeaturedDocksCollapsedItemsDtoCacheUpdater(IGradualUnlockRepository repository,
                                                                       IGradualUnlockFeaturedDocksStorage storage,
                                                                       IFeaturedDocksSettings settings)
        {
            _repository = repository;
            _storage = storage;
            _settings = settings;
        }

        public void Update(FeaturedDocksDto dto)
        {
            if (_repository.TryGet(GradualUnlockFeature.BonusRooms, out var model)
                && model.State == GradualUnlockState.Locked)
            {
                if (dto?.bingo?.collapsed_dock != null)
                {
                    // The items are stored before filtering so the full list stays available
                    // outside this DTO; a null dto, bingo or collapsed dock skips this step.
                    _storage.CollapsedDockItems = dto.bingo.collapsed_dock.items;
                    dto.bingo.collapsed_dock.items = GetItemsWithoutBonus(dto.bingo.collapsed_dock.items).ToArray();
                }
            }

            // Runs after the bonus step, so when both conditions hold, the stored array is the one
            // the bonus step already filtered.
            if (_repository.TryGet(GradualUnlockFeature.SeasonalRooms, out var seasonalModel)
                && seasonalModel.State != GradualUnlockState.Unlocked
                && seasonalModel.HasLockedItem(GradualUnlockLockableItem.FeaturedDocks))
            {
                if (dto?.bingo?.collapsed_dock != null)
                {
                    _storage.CollapsedDockItems = dto.bingo.collapsed_dock.items;
                    dto.bingo.collapsed_dock.items = null;
                }
            }
        }

        /// <summary>
        /// Keeps the items whose tab_id differs from the configured bonus tab id; for example, tabs
        /// 1, 2 and 3 with bonus tab 2 leave 1 and 3, in order.
        /// </summary>
        private IEnumerable<ItemDto> GetItemsWithoutBonus(ItemDto[] items)
        {
            foreach (var item in items.Where(x => x.tab_id != _settings.BonusTabId))
            {
                yield return item;
            }
        }
    }
}
