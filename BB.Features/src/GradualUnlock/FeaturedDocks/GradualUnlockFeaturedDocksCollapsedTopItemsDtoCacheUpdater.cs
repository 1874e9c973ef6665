/*
 * Rebuilds the top items of the Bingo collapsed dock for the Chef and special-events features. For
 * each feature, in that order, it reuses an existing top item of a matching type. If there is none
 * and the facade reports the feature eligible, it adds a placeholder item instead. The result
 * replaces the existing top items only when at least one item was collected.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.GradualUnlock.Dto;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Utils;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocksCollapsedTopItemsDtoCacheUpdater : IFeaturedDocksDtoCacheUpdater
    {
        /// <summary>
        /// Type names, any of which counts as an existing special-events top item; the first one is
        /// also the type given to a created placeholder.
        /// </summary>
        private static readonly string[] SpecialEventsConstants = new[]
        {
            "metaChallenge",
            "playerTournament",
            "saveUp",
            "blast",
            "dice",
            "coloring",
            "craft",
            "hiddenObjects",
            "pickPack",
            "pickCrab",
            "pvp"
        };

        private readonly IGradualUnlockFacade _facade;

        public GradualUnlockFeaturedDocksCollapsedTopItemsDtoCacheUpdater(IGradualUnlockFacade facade)
        {
            _facade = facade;
        }

        public void Update(FeaturedDocksDto dto)
        {
            // Missing bingo and collapsed-dock objects are created so the later steps can
            // dereference them; dto itself must not be null.
            if (dto.bingo == null)
            {
                dto.bingo = new FeaturedDockDto();
            }
            
            if (dto.bingo.collapsed_dock == null)
            {
                dto.bingo.collapsed_dock = new CollapsedDockDto();
            }
            
            var list = new List<ItemDto>();
            
            TryUpdateTopItem(list, dto, GradualUnlockFeature.Chef, "chef");
            TryUpdateTopItem(list, dto, GradualUnlockFeature.SpecialEvents, SpecialEventsConstants);
            
            // Example: existing top items of types dice and other, with Chef absent but eligible,
            // give a new chef placeholder followed by dice, and other is dropped. When nothing is
            // collected, the old top items stay as they were.
            if (list.Any())
            {
                dto.bingo.collapsed_dock.top_items = list.ToArray();
            }
        }

        private void TryUpdateTopItem(ICollection<ItemDto> items, FeaturedDocksDto dto, GradualUnlockFeature feature, params string[] targetTypes)
        {
            // Only the first existing item matching any target type is carried over, and a found
            // item is kept whether or not the feature is eligible.
            var topItem = dto.bingo.collapsed_dock.top_items?.FirstOrDefault(x => x.type.In(targetTypes));
            if (topItem != null)
            {
                items.Add(topItem);
                return;
            }

            if (_facade.IsFeatureEligible(feature))
            {
                items.Add(CreateTopItem(targetTypes.First()));
            }
        }
        
        /// <summary>
        /// Placeholders use id -1 and an empty DataDto.
        /// </summary>
        private static ItemDto CreateTopItem(string type)
        {
            return new GradualUnlockFeaturedDockItemDto()
            {
                id = -1,
                type = type,
                data = new DataDto()
            };
        }
    }
}
