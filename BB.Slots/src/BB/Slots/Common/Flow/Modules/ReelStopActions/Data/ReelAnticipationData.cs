/*
 * Immutable anticipation settings for one reel: its position in the server list, reel id, sound,
 * delays and the symbol type labels.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Data
{
    public class ReelAnticipationData
    {

        /// <summary>
        /// Position of the entry in the source list, which can differ from Reel.
        /// </summary>
        public readonly int Index;
        public readonly int Reel;
        public readonly string Sound;
        public readonly int ReelDelay;
        public readonly int CascadeDelay;
        public readonly IReadOnlyList<string> SymbolLabels;

        public ReelAnticipationData(int index, int reel, string sound, int reelDelay, IReadOnlyList<string> symbolLabels, int cascadeDelay)
        {
            Index = index;
            Reel = reel;
            Sound = sound;
            ReelDelay = reelDelay;
            SymbolLabels = symbolLabels;
            CascadeDelay = cascadeDelay;
        }
    }
}
