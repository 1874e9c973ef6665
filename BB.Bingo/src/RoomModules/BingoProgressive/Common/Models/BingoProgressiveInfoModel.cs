/*
 * Holds the state of a bingo progressive event as one immutable snapshot. It contains the skin
 * name, whether the Bcs widget is shown, the current and jackpot milestones, the current and
 * previous milestone lists, the cost for each Bff mode, and a flag for updated milestones.
 */
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    /// <summary>
    /// The fields are readonly. The lists are kept as the references passed in, so a caller that
    /// changes its source list also changes what this model shows.
    /// </summary>
    class BingoProgressiveInfoModel
    {
        public readonly string
            SkinName;

        public readonly bool
            ShowBcsWidget;

        public readonly BingoProgressiveMilestoneModel
            CurrentMilestone;

        public readonly BingoProgressiveMilestoneModel
            Jackpot;

        public readonly IReadOnlyList<BingoProgressiveMilestoneModel>
            Milestones;

        public readonly IReadOnlyList<BingoProgressiveMilestoneModel>
            PreviousMilestones;

        public readonly IReadOnlyList<BingoCostModel>
            BingoCosts;

        public readonly bool
            IsMilestonesUpdated;

        public BingoProgressiveInfoModel(
            string skinName,
            bool showBcsWidget,
            BingoProgressiveMilestoneModel currentMilestone,
            BingoProgressiveMilestoneModel jackpot,
            IReadOnlyList<BingoProgressiveMilestoneModel> milestones,
            IReadOnlyList<BingoProgressiveMilestoneModel> previousMilestones,
            IReadOnlyList<BingoCostModel> bingoCosts,
            bool isMilestonesUpdated)
        {
            ShowBcsWidget = showBcsWidget;
            SkinName = skinName;
            CurrentMilestone = currentMilestone;
            Jackpot = jackpot;
            Milestones = milestones;
            BingoCosts = bingoCosts;
            IsMilestonesUpdated = isMilestonesUpdated;
            PreviousMilestones = previousMilestones;
        }
    }
}
