/*
 * Indexes a spin's per-reel anticipation models by reel id, converting each model's symbols into
 * type label strings.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Data
{
    public class SpinAnticipationData : IFlowProcessorData
    {
        private readonly Dictionary<int, ReelAnticipationData> _reelsAnticipationData;

        public SpinAnticipationData(IReadOnlyList<ReelAnticipationModel> anticipationModels)
        {
            _reelsAnticipationData = new Dictionary<int, ReelAnticipationData>(anticipationModels.Count);

            for (int i = 0; i < anticipationModels.Count; i++)
            {
                ReelAnticipationModel model = anticipationModels[i];
                string[] symbolLabels = model.Symbols.Select(s => s.SymbolType).ToArray(model.Symbols.Length);
                var data = new ReelAnticipationData(i, model.ReelId, model.SoundName, model.ReelDelay, symbolLabels, model.CascadeDelay);
                // Keyed by reel id. If two models share a reel id, the later one wins but keeps
                // its own list position as Index. For models ordered [reel 3, reel 1], reel 3 gets
                // Index 0 and reel 1 gets Index 1.
                _reelsAnticipationData[data.Reel] = data;
            }
        }

        public ReelAnticipationData GetDataByReelId(int lookupReel)
        {
            // Returns null for reels without anticipation, so callers must check the result.
            _reelsAnticipationData.TryGetValue(lookupReel, out ReelAnticipationData data);

            return data;
        }
    }
}
