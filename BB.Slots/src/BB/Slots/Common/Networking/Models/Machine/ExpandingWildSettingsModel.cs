/*
 * Turns the expanding-wild DTO dictionary, keyed by reel, into per-reel models that each hold a
 * symbol map and a hit zone. A null dictionary, null symbols or a null hit zone becomes an empty
 * collection. GetSettingsForReel therefore never returns null and falls back to the shared Empty
 * instance for reels missing from the data.
 */
using System.Collections.Generic;
using BB.Slots.Common.Networking.Dto.Machine;
using Core.Utils;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ExpandingWildReelModel
    {
        public static readonly ExpandingWildReelModel Empty = new ExpandingWildReelModel(null, null);
        public readonly Dictionary<int, int> Symbols;
        public readonly int[] HitZone;

        public ExpandingWildReelModel(Dictionary<int, int> symbols, int[] hitZone)
        {
            Symbols = symbols ?? new Dictionary<int, int>(0);
            HitZone = hitZone ?? Array<int>.Empty;
        }
    }

    public class ExpandingWildSettingsModel
    {
        public static readonly ExpandingWildSettingsModel Empty = new ExpandingWildSettingsModel(null);
        private readonly Dictionary<int, ExpandingWildReelModel> _reelModels;

        public ExpandingWildSettingsModel(Dictionary<int, ExpandingWildSettingsDto> dto)
        {
            if (dto == null)
            {
                _reelModels = new Dictionary<int, ExpandingWildReelModel>(0);
                return;
            }

            _reelModels = new Dictionary<int, ExpandingWildReelModel>(dto.Count);
            foreach (var entry in dto)
            {
                // Add throws on a duplicate key, but the keys come from a dictionary, so they are
                // already unique.
                _reelModels.Add(entry.Key, new ExpandingWildReelModel(entry.Value.symbols, entry.Value.hitZone));
            }
        }

        /// <summary>
        /// For example, when data exists only for reel 2, GetSettingsForReel(4) returns Empty,
        /// whose Symbols and HitZone are both empty.
        /// </summary>
        public ExpandingWildReelModel GetSettingsForReel(int reel) => _reelModels.ContainsKey(reel)
            ? _reelModels[reel]
            : ExpandingWildReelModel.Empty;
    }
}
