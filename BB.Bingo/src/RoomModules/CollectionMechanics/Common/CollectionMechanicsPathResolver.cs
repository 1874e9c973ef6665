/*
 * Builds asset bundle ids and resource paths for the collection module from the info provider's
 * skin name and a theme folder. The constructor picks the theme once: "collection_cards" for card
 * cities and "collection_puzzle" for every other type. Both bundle ids are built on first access
 * and then cached, and every path method builds on them.
 */
using BB.Bingo.Common.Session;
using BB.Features.City.Models;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
    internal class CollectionMechanicsPathResolver : ICollectionMechanicsPathResolver
    {
        private const string CollectionCards = "collection_cards";
        private const string CollectionPuzzle = "collection_puzzle";
        
        private readonly ICollectionMechanicsInfoProvider _collectionMechanicsInfoProvider;
        private readonly string _themeName;

        private string _preRoundBundleId;
        private string _configBundleId;

        public CollectionMechanicsPathResolver(
            ICollectionMechanicsInfoProvider collectionMechanicsInfoProvider,
            IBingoSession bingoSession)
        {
            _collectionMechanicsInfoProvider = collectionMechanicsInfoProvider;
            _themeName = bingoSession.City.CollectionType == CollectionType.CollectionCards ? CollectionCards : CollectionPuzzle;
        }
        
        /// <summary>
        /// Cached at first use, so the skin name must already be collected by then and later skin
        /// changes are not picked up. Example: skin "s" in a puzzle city gives
        /// "dynamic/features/bingo_modules/s/collection_puzzle/pre_round_elements".
        /// </summary>
        private string PreRoundBundleId => _preRoundBundleId ??
                                          (_preRoundBundleId =
                                              $"dynamic/features/bingo_modules/{_collectionMechanicsInfoProvider.SkinName}/{_themeName}/pre_round_elements");
        private string ConfigBundleId =>_configBundleId ??
                                       (_configBundleId =
                                           $"dynamic/features/bingo_modules/{_collectionMechanicsInfoProvider.SkinName}/{_themeName}/config");

        /// <summary>
        /// The config bundle is listed as optional and the pre-round elements bundle as mandatory.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new []
            {
                ConfigBundleId
            };
        }
        
        public IReadOnlyCollection<string> GetMandatoryBundleIds()
        {
            return new []
            {
                PreRoundBundleId
            };
        }
        
        /// <summary>
        /// The config file sits at the root of the config bundle.
        /// </summary>
        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/config.json";
        }

        /// <summary>
        /// All three view objects come from the pre-round elements bundle.
        /// </summary>
        public string ResolvePreRoundWidgetViewPath()
        {
            return $"{PreRoundBundleId}/collection_overview_btn.object";
        }

        public string ResolvePuzzleRackViewPath()
        {
            return $"{PreRoundBundleId}/puzzle_rack.object";
        }
        
        public string ResolveCardsRackViewPath()
        {
            return $"{PreRoundBundleId}/cards_rack.object";
        }
    }
}
