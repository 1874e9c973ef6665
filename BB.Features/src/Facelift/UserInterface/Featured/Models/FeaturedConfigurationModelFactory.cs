/*
 * Turns a dock configuration into the facelift model set in one Create call. City items come from
 * two places: collapsed items feed the featured strip, and every item on every page of every tab
 * feeds the deck. Collapsed top items are split into meta events and meta features by type, and
 * each type is routed to its own model constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public class FeaturedConfigurationModelFactory : IFeaturedConfigurationModelFactory
    {
        /// <summary>
        /// Maps each event item type to the event type stored on its model. Every type in
        /// MetaEvents needs an entry here, or Create throws for that item.
        /// </summary>
        private static readonly Dictionary<ItemType, MetaEventTypes> MetaEventsMap = new Dictionary<ItemType, MetaEventTypes>
        {
            { ItemType.MetaChallenge, MetaEventTypes.MetaChallenge },
            { ItemType.PlayerTournament, MetaEventTypes.PlayerTournament },
            { ItemType.ScratchCards, MetaEventTypes.ScratchCards },
            { ItemType.Blast, MetaEventTypes.Blast },
            { ItemType.Dice, MetaEventTypes.Dice },
            { ItemType.Coloring, MetaEventTypes.Coloring },
            { ItemType.Craft, MetaEventTypes.Craft },
            { ItemType.HiddenObjects, MetaEventTypes.HiddenObjects },
            { ItemType.PickPack, MetaEventTypes.PickPack },
            { ItemType.Market, MetaEventTypes.Market },
            { ItemType.PickCrab, MetaEventTypes.PickCrab },
            { ItemType.Pvp, MetaEventTypes.Pvp }
        };

        private static readonly ItemType[] MetaEvents = 
        {   
            ItemType.MetaChallenge,
            ItemType.PlayerTournament,
            ItemType.ScratchCards,
            ItemType.Blast,
            ItemType.Dice,
            ItemType.Coloring,
            ItemType.Craft,
            ItemType.HiddenObjects,
            ItemType.PickPack,
            ItemType.Market,
            ItemType.PickCrab,
            ItemType.Pvp
        };
        
        /// <summary>
        /// Only Chef counts as a meta feature. Adding a type here also needs a case in
        /// CreateMetaFeatureModel, which otherwise throws.
        /// </summary>
        private static readonly ItemType[] MetaFeatures = 
        {   
            ItemType.Chef
        }; 

        public FeaturedConfigurationModel Create(FeaturedDockConfiguration configuration)
        {
            var featured = configuration.CollapsedItems
                .Where(l => l.Type == ItemType.City)
                .SelectArray(CreateCityModel);

            // Flattens tabs, then pages, then items, so deck order follows tab order and then page
            // order; non-city items are dropped.
            var deck = configuration.Tabs
                .SelectMany(t => t.Pages)
                .SelectMany(p => p.Items)
                .Where(i => i.Type == ItemType.City)
                .SelectArray(CreateCityModel);

            var metaEvents = configuration.CollapsedTopItems
                .Where(l => l.Type.In(MetaEvents))
                .OrderBy(x => x.Type)
                .SelectArray(CreateMetaEventModel);
            
            // Meta features are not sorted and keep their configuration order.
            var metaFeatures = configuration.CollapsedTopItems
                .Where(l => l.Type.In(MetaFeatures))
                .SelectArray(CreateMetaFeatureModel);

            return new FeaturedConfigurationModel(featured, deck, metaEvents, metaFeatures)
            {
                Legacy = configuration
            };
        }
        
        private static FeaturedCityModel CreateCityModel(Item item)
        {
            return new FeaturedCityModel(item);
        }
        
        private static FeaturedMetaEventModel CreateMetaEventModel(Item item)
        {
            if (!MetaEventsMap.TryGetValue(item.Type, out var value))
            {
                throw new ArgumentOutOfRangeException(nameof(item), $"{item.Type} is not supported");
            }
            
            return new FeaturedMetaEventModel(item, value);
        }

        private static FeaturedMetaFeatureModel CreateMetaFeatureModel(Item item)
        {
            switch (item.Type)
            {
                case ItemType.Chef:
                    return new ChefFeaturedModel(item);
            }
            
            throw new ArgumentOutOfRangeException();
        }
    }
}
