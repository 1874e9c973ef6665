/*
 * Flattens a mode-to-bundle dictionary of ItemsOnCardsDto into one RoundItemsModel per bundle,
 * mapping current, old and show to the current amount, old amount and availability.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common
{
    public static class RoundItemsModelConverter
    {
        [NotNull]
        [ItemNotNull]
        public static IReadOnlyList<RoundItemsModel> ToRoundItemsModels([NotNull] this Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsDto)
        {
            // Sorting by mode, then by bundle, gives a stable order that does not depend on how
            // the dictionaries enumerate. For example {2:{5:a}, 1:{7:b, 3:c}} becomes (1,3),
            // (1,7), (2,5). An empty dictionary gives an empty list.
            return GetModuleBundleInfoModels(itemsDto)
                .OrderBy(s => s.ModeId)
                .ThenBy(s => s.BundleId)
                .ToList();
        }

        [NotNull]
        [ItemNotNull]
        private static IEnumerable<RoundItemsModel> GetModuleBundleInfoModels([NotNull] Dictionary<int, Dictionary<int, ItemsOnCardsDto>> modsInfosDtos)
        {
            foreach (KeyValuePair<int, Dictionary<int, ItemsOnCardsDto>> modePair in modsInfosDtos)
            {
                int modeId = modePair.Key;
                Dictionary<int, ItemsOnCardsDto> itemsDtoByBundle = modePair.Value;

                foreach (KeyValuePair<int, ItemsOnCardsDto> bundlePair in itemsDtoByBundle)
                {
                    int bundleId = bundlePair.Key;
                    ItemsOnCardsDto itemsDto = bundlePair.Value;

                    yield return new RoundItemsModel(modeId, bundleId, itemsDto.current, itemsDto.old, itemsDto.show);
                }
            }
        }
    }
}
