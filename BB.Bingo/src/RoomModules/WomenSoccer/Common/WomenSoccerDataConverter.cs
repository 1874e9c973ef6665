/*
 * Converts the server's women soccer DTOs into the client models the room module works with. Each
 * public method maps one part of the feed, such as info, mini-game state, a kick response, tier
 * progress or popup timings. Tier and milestone models come from shared private helpers. These
 * helpers compare each tier with the player's current tier and mark a milestone completed by
 * comparing points against its goal. Durations from the server are multiplied by 1000 before they
 * reach the models.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal class WomenSoccerDataConverter : IWomenSoccerDataConverter
    {
        public WomenSoccerInfoModel ToInfoModel(WomenSoccerDto dto)
        {
            return new WomenSoccerInfoModel(dto.skinName, dto.widgetType);
        }

        public WomenSoccerMiniGameModel ToMiniGameModel(WomenSoccerDto dto)
        {
            var miniGameDto = dto.miniGame;

            // A feed without a mini-game section yields null rather than a model, so callers must
            // check for null before using it.
            if (miniGameDto is null)
                return null;

            // The current tier is looked up by number in the tier list; First throws if progress
            // names a tier that is not in the list.
            var currentTierModel = ToTierModel(dto.tiers.First(x => x.tier == dto.progress.tier), dto.progress);

            return new WomenSoccerMiniGameModel(miniGameDto.shotsLeft,
                miniGameDto.aimSpeed,
                miniGameDto.shotTimeLimit,
                currentTierModel,
                miniGameDto.boostActivated,
                ToTargetModels(miniGameDto.targets, miniGameDto.targetsWithBooster),
                ToShotTooltipModel(miniGameDto.shotTooltip),
                ToTutorialPopupModel(miniGameDto.tutorialPopup),
                dto.miniGame.mode);
        }

        public WomenSoccerKickResultModel ToKickBallModel(WomenSoccerKickBallResponse response)
        {
            return new WomenSoccerKickResultModel(response.shotsLeft,
                response.aimSpeed,
                response.target,
                response.scored,
                ToAffectedTierModels(response.affectedTiers),
                response.progression);
        }

        public WomenSoccerProgressModel ToProgressModel(WomenSoccerDto dto)
        {
            // Tiers are sorted ascending by number, so array order follows tier order whatever
            // order the server sent them in.
            return new WomenSoccerProgressModel(dto.progress.tier,
                dto.progress.milestone,
                dto.tiers.OrderBy(t => t.tier).SelectArray(t => ToTierModel(t, dto.progress)));
        }

        /// <summary>
        /// Builds a tier from a kick result: a tier is Completed only when the result marks it
        /// finished, otherwise InProgress, never Locked, and its current points are its previous
        /// points.
        /// </summary>
        public WomenSoccerTierModel ToTierModel(WomenSoccerAffectedTierModel affectedTierModel)
        {
            return new WomenSoccerTierModel(affectedTierModel.TierNumber,
                affectedTierModel.IsTierFinished ? WomenSoccerTierState.Completed : WomenSoccerTierState.InProgress,
                affectedTierModel.GoalPoints,
                affectedTierModel.PreviousPoints,
                affectedTierModel.Milestones);
        }

        public WomenSoccerPreRoundTeaserModel ToTeaserModel(WomenSoccerDto dto)
        {
            // Timeouts and durations are multiplied by 1000, so a value of 5 becomes 5000.
            return new WomenSoccerPreRoundTeaserModel(dto.boost.teaser.timeout * 1000, dto.boost.tooltip.enabled);
        }

        public WomenSoccerDisconnectionPopupsModel ToDisconnectionPopupsModel(WomenSoccerDto dto)
        {
            return new WomenSoccerDisconnectionPopupsModel(dto.disconnectionPopup.entry.duration * 1000,
                dto.disconnectionPopup.summary.duration * 1000);
        }

        private static WomenSoccerTierModel ToTierModel(WomenSoccerTierDto tierDto, WomenSoccerProgressDto progress)
        {
            var currentPoints = 0;
            var tierState = WomenSoccerTierState.Locked;

            // Tiers below the current one count as full, the current tier shows the player's
            // progress, and higher tiers stay Locked at 0. Example: with progress at tier 2 and 30
            // points, tier 1 with goal 100 gives Completed/100, tier 2 gives InProgress/30 and
            // tier 3 gives Locked/0.
            if (tierDto.tier < progress.tier)
            {
                currentPoints = tierDto.goal;
                tierState = WomenSoccerTierState.Completed;
            }
            else if (tierDto.tier == progress.tier)
            {
                currentPoints = progress.progress;
                tierState = WomenSoccerTierState.InProgress;
            }

            return new WomenSoccerTierModel(tierDto.tier,
                tierState,
                tierDto.goal,
                currentPoints,
                ToMilestonesModels(tierDto.milestones, currentPoints));
        }

        private static IReadOnlyList<WomenSoccerMilestoneModel> ToMilestonesModels(IReadOnlyList<WomenSoccerMilestoneDto> milestoneDtos, int currentPoints)
        {
            // Milestones are sorted by number so each one starts at the goal of the one before it,
            // and the first starts at 0. Example: goals 50 and 120 with 60 points give ranges 0–50
            // (completed) and 50–120 (not completed).
            milestoneDtos = milestoneDtos.OrderBy(x => x.milestone).ToArray(milestoneDtos.Count);
            var milestoneModels = new List<WomenSoccerMilestoneModel>(milestoneDtos.Count);
            var previousGoal = 0;

            foreach (var milestoneDto in milestoneDtos)
            {
                milestoneModels.Add(ToMilestoneModel(milestoneDto, previousGoal, currentPoints));
                previousGoal = milestoneDto.goal;
            }

            return milestoneModels;
        }

        private static WomenSoccerMilestoneModel ToMilestoneModel(WomenSoccerMilestoneDto milestoneDto,
            int previousMilestoneGoalPoints,
            int currentPoints)
        {
            // A milestone counts as completed once the points equal or exceed its goal.
            return new WomenSoccerMilestoneModel(milestoneDto.milestone,
                previousMilestoneGoalPoints,
                milestoneDto.goal,
                milestoneDto.rewards.SelectArray(x => RewardDataConverter.ToModel(x)),
                currentPoints >= milestoneDto.goal);
        }

        private static IReadOnlyList<WomenSoccerTargetModel> ToTargetModels(IReadOnlyCollection<WomenSoccerMiniGameTargetDto> targetDtos, IReadOnlyCollection<WomenSoccerMiniGameTargetDto> boostTargetDtos)
        {
            var targetsLength = targetDtos.Count;
            // Regular and boosted targets are each sorted by target id and paired by position. The
            // boosted list therefore needs at least as many entries as the regular one, and each
            // pair is expected to describe the same target.
            var targets= targetDtos.OrderBy(x=>x.target).ToArray(targetsLength);
            var boostedTargets = boostTargetDtos.OrderBy(x=>x.target).ToArray(boostTargetDtos.Count);

            var targetModels = new List<WomenSoccerTargetModel>();

            for (var i = 0; i < targets.Length; i++)
            {
                // The target id comes from the boosted entry, size and normal progression from the
                // regular entry, and boosted progression from the boosted entry.
                targetModels.Add(new WomenSoccerTargetModel(boostedTargets[i].target,
                    targets[i].size,
                    targets[i].progression,
                    boostedTargets[i].progression));
            }

            return targetModels;
        }

        private static WomenSoccerAffectedTierModel[] ToAffectedTierModels(WomenSoccerAffectedTierDto[] affectedTiers)
        {
            // The tier's milestones are judged against the points before the kick (from), while
            // completed milestones are judged against the points after it (to).
            return affectedTiers.SelectArray(x => new WomenSoccerAffectedTierModel(x.tier,
                x.goal,
                x.last,
                ToMilestonesModels(x.milestones, x.from),
                ToTargetModels(x.targets, x.targetsWithBooster),
                x.from,
                x.to,
                x.finished,
                ToMilestonesModels(x.completedMilestones, x.to)));
        }

        private static WomenSoccerShotTooltipModel ToShotTooltipModel(WomenSoccerShotTooltipDto dto)
        {
            return new WomenSoccerShotTooltipModel(dto.enabled, dto.autoShotCount);
        }

        private static WomenSoccerTutorialPopupModel ToTutorialPopupModel(WomenSoccerTutorialPopupDto dto)
        {
            return new WomenSoccerTutorialPopupModel(dto.enabled, dto.duration * 1000);
        }
    }
}
