/*
 * Crafting state returned by getCraftingData, and through SpinWheelResponse by spinWheel as well.
 * It holds duplicate stickers, rarity totals, spin counters, the wheel and the crafting flags.
 * Enumerate yields an empty sequence when features is null, so callers can loop without a null
 * check.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

using System.Collections.Generic;
using System.Linq;

#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class GetCraftingDataResponse : IDataEnumerator<FeatureDto>
    {
        public string[] actions;
        public AlbumSticker[] sticker_duplicates;
        public FeatureDto[] features;
        public int total_rarity;
        public int rarity_to_spin;
        public int spins_available;
        public long next_spin;
        public CraftingWheelDto wheel;
        public CraftingDto crafting;
        public bool is_maintenance;

        public IEnumerable<FeatureDto> Enumerate()
        {
            return features ?? Enumerable.Empty<FeatureDto>();
        }
    }
}
