using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    /// <summary>
    /// A converter that converts dynamicCatch & Fire properties to static model properties
    /// </summary>
    internal class CatchAndFireDynamicToStaticModelConverter : ICatchAndFireDynamicToStaticModelConverter
    {
        /// <summary>
        /// Builds the dialog model from the current map and the map the previous progress was
        /// recorded on. When the mini-game has no previous map, the current map stands in for both.
        /// </summary>
        public CatchAndFireMiniGameModel ConvertMiniGameModel(CatchAndFireMiniGameDto miniGame,
            CatchAndFireMapDto currentMap, int currentProgress)
        {
            var currentMapModel = ConvertMapModel(currentMap);

            var previousMap = currentMap;
            var previousMapModel = currentMapModel;

            if (miniGame.previousMap != null)
            {
                previousMap = miniGame.previousMap;
                previousMapModel = ConvertMapModel(previousMap);
            }

            float convertedCurrentProgress;

            //If we finished the mini-game we'll display the map in its completed state
            if (currentProgress < miniGame.previousProgress)
            {
                convertedCurrentProgress = previousMap.levels.Last().end;
            }

            else
            {
                convertedCurrentProgress = ConvertProgress(currentMap, currentMapModel, currentProgress);
            }

            // Previous progress is always converted against the previous map, because its raw
            // value belongs to that map's coordinates.
            var convertedPreviousProgress = ConvertProgress(previousMap, previousMapModel, miniGame.previousProgress);

            //Calculate if one or more of the mini-game levels' milestone has been collected
            //before popping open the dialog
            CheckCollectedMilestones(currentMapModel, convertedPreviousProgress);
            // Both maps are marked against the same converted previous progress, so milestones
            // already passed show as collected before the dialog animates.
            CheckCollectedMilestones(previousMapModel, convertedPreviousProgress);


            return new CatchAndFireMiniGameModel(convertedCurrentProgress, currentMapModel, convertedPreviousProgress,
                previousMapModel, miniGame.collectedItems, miniGame.originalProgress,
                miniGame.isTutorialShouldBeShown, miniGame.tutorialDisplayDuration,
                miniGame.minCollectedItems);
        }

        public CatchAndFireMapModel ConvertMapModel(CatchAndFireMapDto map)
        {
            var converterLevels = map.levels.SelectArray(ConvertLevelModel);
            // Extra rewards are optional, so a map without them yields a null array rather than an
            // empty one.
            var extraRewards = map.extraRewards?.SelectArray(ConvertExtraRewardsModel);

            return new CatchAndFireMapModel(converterLevels, extraRewards);
        }

        public CatchAndFireRoundModel ConvertRoundModel(CatchAndFireMapDto mapDto,
            IReadOnlyList<CatchAndFirePreRoundSideWidgetModel> widgetModels, float currentProgress,
            bool isRoundWidgetActive)
        {
            var currentMap = ConvertMapModel(mapDto);
            var convertedCurrentProgress = ConvertProgress(mapDto, currentMap, currentProgress);

            return new CatchAndFireRoundModel(convertedCurrentProgress, widgetModels, currentMap, isRoundWidgetActive);
        }


        private static CatchAndFireLevelModel ConvertLevelModel(CatchAndFireLevelDto level)
        {
            // A phase 1 level divides its span by the milestone count, so the last milestone lands
            // on the level end. Other phases add one slot, leaving a gap before the end. For
            // example, start 0, end 100 and 3 milestones give spacing 33.3 in phase 1 and 25
            // otherwise.
            var milestonesCount = level.phase == 1 ? level.milestones.Length : level.milestones.Length + 1;
            var milestoneDistance = (float) (level.end - level.start) / milestonesCount;

            // Milestones are sorted by server position, but their display positions depend only on
            // this sorted index, never on the position value itself.
            var milestones = level.milestones
                .OrderBy(m => m.position)
                .ToList()
                .SelectArray((milestone, index) =>
                    ConvertMilestoneModel(milestone, index, level.start, milestoneDistance));

            return new CatchAndFireLevelModel(level.start, level.end,
                level.tierId, (CatchAndFireLevelPhase) level.phase,
                milestones);
        }

        private static CatchAndFireMilestoneModel ConvertMilestoneModel(CatchAndFireMilestoneDto milestone, int index,
            int levelStart, float milestoneDistance)
        {
            var position = GetCalculatedMilestonePosition(levelStart, index, milestoneDistance);
            var rewards = milestone.rewards.SelectArray(r => RewardDataConverter.ToModel(r));

            return new CatchAndFireMilestoneModel(index, position, milestone.size, rewards);
        }

        private static float GetCalculatedMilestonePosition(int levelStart, int milestoneIndex, float milestoneDistance)
        {
            // The index is shifted by one so the first milestone sits one spacing after the level
            // start, not on it. For example, start 10, index 0 and spacing 25 give 35.
            return levelStart + (milestoneIndex + 1) * milestoneDistance;
        }


        /// <summary>
        /// Convert the progress from the original map data into a value that fits the visual map data
        /// </summary>
        /// <example>
        /// example structure:
        /// map
        ///     level
        ///         milestone
        /// 
        /// Each map contains levels, and each level contains milestones.
        /// The milestones are visually placed evenly across the level.
        /// 
        /// if the actual progress is between the start and the end of the level:
        ///     we would want to show the progress between the displayed milestone of the actual progress
        /// else: 
        ///     we would still want to show the progress between Displayed milestones
        /// </example>
        /// <param name="originalMap">the origianl catch&Fire map</param>
        /// <param name="convertedMap">the converted catch&fire map</param>
        /// <param name="originalProgress">the origianl progress value</param>
        /// <returns>the progress value according to the displayed milestones</returns>
        private static float ConvertProgress(CatchAndFireMapDto originalMap, CatchAndFireMapModel convertedMap,
            float originalProgress)
        {
            //In case the progress is equal to a level's edge, we return the progress as is.
            if (originalMap.levels
                .Select(l => l.start)
                .Concat(originalMap.levels.Select(l => l.end))
                .Any(p => p == (int) originalProgress))
            {
                return originalProgress;
            }

            // Progress beyond every level range falls back to the last level.
            var originalLevel = originalMap.levels.FirstOrDefault(l => originalProgress >= l.start &&
                                                                       originalProgress < l.end)
                                ?? originalMap.levels.Last();

            // The DTO milestones are sorted by position the same way the model builder sorts them,
            // so the display index is found with IndexOf on this sorted list.
            var sortedMilestones = originalLevel.milestones.OrderBy(m => m.position).ToList();
            var originalStartProgressMilestone = sortedMilestones.LastOrDefault(m => originalProgress >= m.position);

            //If the actual progress is outside the level bounderies we'll show the progress between the displayed milestones
            var originalStartProgress = originalStartProgressMilestone?.position ?? originalLevel.start;
            // When no milestone has been reached yet, the first milestone is taken as the next
            // one. This throws if the level has no milestones.
            var originalNextProgressMilestone = originalStartProgressMilestone == null
                ? sortedMilestones.First()
                : sortedMilestones.FirstOrDefault(m => m.position > originalStartProgressMilestone.position);

            // The segment runs from the reached milestone, or the level start, to the next
            // milestone, or the level end.
            var originalEndProgress = (originalNextProgressMilestone?.position ?? originalLevel.end) - originalStartProgress;

            // Display levels share their index with the DTO levels, because the map model is built
            // by mapping over them in order.
            var convertedLevel = convertedMap.Levels.ElementAt(originalMap.levels.IndexOf(originalLevel));

            var convertedStartProgress = originalStartProgressMilestone == null
                ? convertedLevel.Start
                : convertedLevel.Milestones.ElementAt(
                        sortedMilestones.IndexOf(originalStartProgressMilestone)
                    )
                    .Position;

            var convertedEndProgress = (originalNextProgressMilestone == null
                                           ? convertedLevel.End
                                           : convertedLevel.Milestones.ElementAt(
                                                   sortedMilestones.IndexOf(originalNextProgressMilestone)
                                               )
                                               .Position)
                                       - convertedStartProgress;

            // Linear interpolation within the segment. For example, with raw milestones at 20 and
            // 40, raw progress 30 and display positions 25 and 50, the result is 25 + 25 * 10 / 20
            // = 37.5.
            return convertedStartProgress + convertedEndProgress * (originalProgress - originalStartProgress) /
                originalEndProgress;
        }

        /// <summary>
        /// Sets the the given map's milestones that were already reached based
        /// on the previous progress
        /// </summary>
        /// <param name="currentMapModel">the map to set milestone collection for</param>
        /// <param name="previousProgress">the previous progress</param>
        private static void CheckCollectedMilestones(CatchAndFireMapModel currentMapModel, float previousProgress)
        {
            foreach (var level in currentMapModel.Levels)
            {
                // This overwrites IsCollected on every milestone each time, so milestones beyond
                // the progress are reset to false.
                level.Milestones.ForEach(m => m.IsCollected = m.Position <= previousProgress);
            }
        }

        private static CatchAndFireExtraRewardsModel ConvertExtraRewardsModel(CatchAndFireExtraRewardsDto extraRewards)
        {
            var converterRewards = extraRewards.rewards.SelectArray(r => RewardDataConverter.ToModel(r));
            // The server expiration is shifted by the client-to-server delta before it is stored.
            return new CatchAndFireExtraRewardsModel(extraRewards.tierId, extraRewards.isWon,
                extraRewards.expiration.ToDateTime() + ServerTime.ClientToServerTimeDelta, converterRewards);
        }
    }
}
