using System.Collections.Generic;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    /// <summary>
    /// Contains information about waiting for the next round of HeartsOrSpades.
    /// </summary>
    public class HosRoundModel
    {
        /// <summary>
        /// Max rewards of the modes from the previous round.
        /// </summary>
        [NotNull]
        public readonly IReadOnlyList<HosModeMaxRewardModel> MaxRewards;

        /// <summary>
        /// True if competition between players completeness should be displayed.
        /// </summary>
        public readonly bool ShowBcsWidget;

        /// <summary>
        /// maxRewards is stored as given, without a null check.
        /// </summary>
        public HosRoundModel(IReadOnlyList<HosModeMaxRewardModel> maxRewards, bool showBcsWidget)
        {
            MaxRewards = maxRewards;
            ShowBcsWidget = showBcsWidget;
        }
    }
}
