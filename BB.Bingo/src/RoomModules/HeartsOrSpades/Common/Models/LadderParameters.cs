using JetBrains.Annotations;
using System.Collections.Generic;
using Monosyne.Renderers;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    /// <summary>
    /// Level models are indexed in step with the ladder's level views; text is centred unless the
    /// caller sets it. hasJackPot (the summary ladder's name) sets whether old rewards show.
    /// </summary>
    internal class LadderParameters
    {
        public readonly bool ShowOldRewards;
        [NotNull]
        public readonly IReadOnlyList<HosLevelModel> LevelsModels;
        public HAlignment RewardsTextAlignment = HAlignment.Center;

        public LadderParameters(IReadOnlyList<HosLevelModel> levelsModels, bool hasJackPot)
        {
            LevelsModels = levelsModels;
            ShowOldRewards = hasJackPot;
        }
    }
}
