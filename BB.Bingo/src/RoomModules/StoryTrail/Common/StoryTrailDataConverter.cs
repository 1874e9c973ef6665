/*
 * Turns the story trail data received from the server into the client's model objects. Each public
 * method maps one kind of DTO or response. They share private static helpers that rebuild the
 * nested world of roads and crossroads, milestones, quests and start points, and every reward goes
 * through RewardDataConverter.ToModel. The class holds no fields, so calls can come in any order.
 * Overall progress is counted as 100 units per level.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    /// <summary>
    /// Stateless converter behind IStoryTrailDataConverter: every result is built only from the DTO
    /// passed in.
    /// </summary>
    internal class StoryTrailDataConverter : IStoryTrailDataConverter
    {
        public StoryTrailInfoModel ToInfoModel(StoryTrailDto dto)
        {
            return new StoryTrailInfoModel(dto.skinName);
        }

        /// <summary>
        /// Returns null when the DTO carries no miniGame section. Otherwise it merges trail-wide
        /// fields (position, world, quest, levels, grand rewards) with the round fields from
        /// dto.miniGame into one model.
        /// </summary>
        public StoryTrailMiniGameModel? ToMiniGameModel(StoryTrailDto dto)
        {
            if (dto.miniGame != null)
            {
                // Shares CreateMiniGameModel with ToChooseRoadResultModel, so both paths convert
                // position, world and quest the same way.
                return CreateMiniGameModel(dto.currentPosition, dto.world, dto.miniGame.roundProgress,
                    dto.miniGame.wonBingoCount, dto.miniGame.roadChoiceDurationMs, dto.miniGame.modeIndex, dto.quest,
                    dto.miniGame.shouldTutorialBeShown, dto.miniGame.tutorialBubbleDurationMs, dto.currentLevel,
                    dto.totalLevels,
                    dto.grandRewards.SelectArray(r => RewardDataConverter.ToModel(r)));
            }

            return null;
        }

        public StoryTrailProgressModel ToProgressModel(StoryTrailDto dto)
        {
            // The world and position models are built once and then passed both into the progress
            // model and into GetCurrentProgress, which needs the road lengths from the converted
            // world.
            var worldModel = ToWorldModel(dto.world);
            var currentPositionModel = ToCurrentPositionModel(dto.currentPosition);
            return new StoryTrailProgressModel(
                dto.grandRewards.SelectArray(r => RewardDataConverter.ToModel(r)),
                currentPositionModel,
                worldModel,
                GetMaxProgress(dto.totalLevels),
                GetCurrentProgress(worldModel, currentPositionModel, dto.currentLevel),
                ToQuestModel(dto.quest)
            );
        }

        /// <summary>
        /// Maps the response to a road choice. The road progress fields are copied as they are, and
        /// a mini game model is built only when the response starts a new mini game. In every other
        /// case the mini game stays null.
        /// </summary>
        public StoryTrailChooseRoadResultModel ToChooseRoadResultModel(StoryTrailChooseRoadResponseDto response)
        {
            var roadProgress = response.roadProgress;
            var leftProgress = response.leftProgress;
            var isOvercomplete = response.isOvercomplete;
            StoryTrailMiniGameModel? miniGameModel = null;
            if (response.newMiniGame != null)
            {
                // Most values come from newMiniGame.miniGame. Position, world, quest, tutorial
                // bubble duration, levels and grand rewards are read from the newMiniGame object
                // itself.
                var newMiniGameCurrentPositionDto = response.newMiniGame.currentPosition;
                var newMiniGameWorldDto = response.newMiniGame.world;
                var newMiniGameRoundProgress = response.newMiniGame.miniGame.roundProgress;
                var newMiniGameRoundWonBingoCount = response.newMiniGame.miniGame.wonBingoCount;
                var newMiniGameRoundChoiceDurationMs = response.newMiniGame.miniGame.roadChoiceDurationMs;
                var newMiniGameModeIndex = response.newMiniGame.miniGame.modeIndex;
                var newQuestDto = response.newMiniGame.quest;
                var shouldTutorialBeShown = response.newMiniGame.miniGame.shouldTutorialBeShown;
                var newMiniGameTutorialBubbleDurationMs = response.newMiniGame.tutorialBubbleDurationMs;
                var newMiniGameRoundCurrentLevel = response.newMiniGame.currentLevel;
                var newMiniGameRoundTotalLevels = response.newMiniGame.totalLevels;
                var grandRewardModels = response.newMiniGame?.grandRewards.SelectArray(r => RewardDataConverter.ToModel(r));
                miniGameModel = CreateMiniGameModel(newMiniGameCurrentPositionDto, newMiniGameWorldDto,
                    newMiniGameRoundProgress,
                    newMiniGameRoundWonBingoCount, newMiniGameRoundChoiceDurationMs, newMiniGameModeIndex, newQuestDto,
                    shouldTutorialBeShown,
                    newMiniGameTutorialBubbleDurationMs, newMiniGameRoundCurrentLevel, newMiniGameRoundTotalLevels,
                    grandRewardModels);
            }

            // The summary is always converted. ToSummaryModel yields a model with nothing added
            // when response.summary is null.
            return new StoryTrailChooseRoadResultModel(roadProgress, leftProgress, isOvercomplete, miniGameModel,
                ToSummaryModel(response.summary));
        }

        public StoryTrailGetQuestResultModel ToGetQuestResultModel(StoryTrailQuestResponseDto response)
        {
            return new StoryTrailGetQuestResultModel(response.cycle, response.requiredItemsCount,
                response.rewards.SelectArray(s => RewardDataConverter.ToModel(s)));
        }

        /// <summary>
        /// Starts from a new StoryTrailSummaryModel and fills its four lists only when a summary is
        /// present, so callers never get a null result.
        /// </summary>
        public StoryTrailSummaryModel ToSummaryModel(StoryTrailSummaryDto? summary)
        {
            var result = new StoryTrailSummaryModel();
            if (summary != null)
            {
                result.GrandRewards.AddRange(summary.grandRewards.Select(r => RewardDataConverter.ToModel(r)));
                result.Milestones.AddRange(summary.milestones.Select(m =>
                    new StoryTrailSummaryMilestoneModel(
                        m.rewards.SelectArray(s => RewardDataConverter.ToModel(s)))));
                // Quest rewards may be null, and the null-conditional passes null through to the
                // quest model instead of an array.
                result.Quests.AddRange(summary.quests.Select(q =>
                    new StoryTrailSummaryQuestModel(
                        q.rewards?.SelectArray(s => RewardDataConverter.ToModel(s)),
                        q.initialItemsCount,
                        q.collectedItemsCount,
                        q.requiredItemsCount)));
                result.ClaimRewards.AddRange(
                    summary.claimRewards.Select(s => RewardDataConverter.ToModel(s)));
            }

            return result;
        }

        /// <summary>
        /// Converts the nested position, world and quest DTOs, then passes them together with the
        /// plain round values to the model constructor in the same order.
        /// </summary>
        private static StoryTrailMiniGameModel CreateMiniGameModel(StoryTrailCurrentPositionDto currentPositionDto,
            StoryTrailWorldDto worldDto,
            int roundProgress, int wonBingoCount, int roadChoiceDurationMs, int modeIndex,
            StoryTrailQuestDto questDto, bool shouldTutorialBeShown,
            int tutorialBubbleDurationMs, int currentLevel, int totalLevels, RewardModel[]? grandRewards)
        {
            var currentPositionModel = ToCurrentPositionModel(currentPositionDto);
            var worldModel = ToWorldModel(worldDto);
            var quest = ToQuestModel(questDto);
            return new StoryTrailMiniGameModel(currentPositionModel, worldModel, roundProgress, wonBingoCount,
                roadChoiceDurationMs, modeIndex, quest, shouldTutorialBeShown, tutorialBubbleDurationMs, currentLevel,
                totalLevels, grandRewards);
        }

        private static StoryTrailCurrentPositionModel ToCurrentPositionModel(
            StoryTrailCurrentPositionDto currentPositionDto)
        {
            return new StoryTrailCurrentPositionModel(currentPositionDto.roadId, currentPositionDto.position);
        }

        /// <summary>
        /// Crossroads and roads are mapped element by element, each through its own helper below.
        /// </summary>
        private static StoryTrailWorldModel ToWorldModel(StoryTrailWorldDto worldDto)
        {
            return new StoryTrailWorldModel(
                worldDto.crossroads.SelectArray(ToCrossroadModel),
                worldDto.roads.SelectArray(ToRoadModel));
        }

        private static StoryTrailCrossroadModel ToCrossroadModel(StoryTrailCrossroadDto crossroadDto)
        {
            // A crossroad's milestone is optional. A missing one stays null instead of being
            // converted.
            return new StoryTrailCrossroadModel(
                crossroadDto.id, crossroadDto.milestone == null ? null : ToMilestoneModel(crossroadDto.milestone),
                ToCrossroadDirectionModel(crossroadDto.direction));
        }

        private static StoryTrailDirectionModel ToCrossroadDirectionModel(StoryTrailDirectionDto directionDto)
        {
            return new StoryTrailDirectionModel(directionDto.isMultiple, directionDto.isFinal, directionDto.leftRoadId,
                directionDto.rightRoadId,
                directionDto.defaultRoadId);
        }

        /// <summary>
        /// Copies the road's geometry and completion flag and converts each of its milestones with
        /// the same helper that crossroads use.
        /// </summary>
        private static StoryTrailRoadModel ToRoadModel(StoryTrailRoadDto roadDto)
        {
            return new StoryTrailRoadModel(
                roadDto.id,
                roadDto.from,
                roadDto.to,
                roadDto.length,
                roadDto.type,
                roadDto.isCompleted,
                roadDto.milestones.SelectArray(ToMilestoneModel));
        }

        private static StoryTrailMilestoneModel ToMilestoneModel(StoryTrailMilestoneDto milestoneDto)
        {
            return new StoryTrailMilestoneModel(
                milestoneDto.position,
                milestoneDto.type,
                milestoneDto.rewards.SelectArray(r => RewardDataConverter.ToModel(r))
            );
        }

        /// <summary>
        /// Combines the finished levels and the share of the current road into one number. Example:
        /// currentLevel 3 with position 5 on a road of length 20 gives 2 * 100 + 5 * 100 / 20 =
        /// 225. Against GetMaxProgress(4) = 400, that is a little over half the trail.
        /// </summary>
        private static int GetCurrentProgress(StoryTrailWorldModel worldModel,
            StoryTrailCurrentPositionModel currentPositionModel, int currentLevel)
        {
            var currentRoadId = currentPositionModel.RoadId;
            var currentRoadPosition = currentPositionModel.Position;
            var roadLength = worldModel.GetRoadById(currentRoadId).Length;
            // currentLevel is treated as 1-based, so level 1 contributes no completed rounds.
            var currentRoundIndex = currentLevel - 1;
            // A zero-length road counts as 0 percent instead of dividing by zero. Integer division
            // truncates, so position 1 of length 3 gives 33.
            var currentRoundProgress = roadLength == 0 ? 0 : currentRoadPosition * 100 / roadLength;
            return currentRoundIndex * 100 + currentRoundProgress;
        }

        private static int GetMaxProgress(int totalLevels)
        {
            // Each level is worth 100 progress units, which matches the per-level scale used by
            // GetCurrentProgress.
            return totalLevels * 100;
        }

        private static StoryTrailQuestModel? ToQuestModel(StoryTrailQuestDto? questDto)
        {
            return new StoryTrailQuestModel(
                questDto.isStarted,
                questDto.shouldTutorialPopupBeShown,
                questDto.collectedItemsCount,
                questDto.requiredItemsCount,
                ToQuestItemModels(questDto.roadItems, questDto.crossroadItems),
                questDto.rewards.SelectArray(r => RewardDataConverter.ToModel(r)),
                ToQuestStartPointsModel(questDto.startPoints),
                questDto.cycle
            );
        }

        /// <summary>
        /// Flattens two item kinds into one list, with road items placed before crossroad items. A
        /// field that does not apply to a kind is set to -1: a road item has no crossroad id, and a
        /// crossroad item has no road id or position. If both inputs are null or empty, the result
        /// is an empty list.
        /// </summary>
        private static IReadOnlyList<StoryTrailQuestItemModel> ToQuestItemModels(
            IReadOnlyCollection<StoryTrailQuestRoadItemDto>? roadItems,
            IReadOnlyCollection<StoryTrailQuestCrossroadItemDto>? crossroadItems)
        {
            var result = new List<StoryTrailQuestItemModel>();
            if (!roadItems.IsNullOrEmpty())
            {
                result.AddRange(roadItems.SelectArray(item => new StoryTrailQuestItemModel(
                    StoryTrailQuestItemLocation.Road,
                    -1,
                    item.roadId,
                    item.position)));
            }

            if (!crossroadItems.IsNullOrEmpty())
            {
                result.AddRange(crossroadItems.SelectArray(item => new StoryTrailQuestItemModel(
                    StoryTrailQuestItemLocation.Crossroad,
                    item.crossroadId,
                    -1,
                    -1)));
            }


            return result;
        }

        private static StoryTrailQuestStartPointsModel ToQuestStartPointsModel(
            StoryTrailQuestStartPointsDto startPointDto)
        {
            // Road start points keep both road id and position, while crossroad start points need
            // only the crossroad id.
            var roadStartPointModels = startPointDto.roadStartPoints.SelectArraySafe(r =>
                new StoryTrailQuestRoadStartPointModel(r.roadId, r.position));
            var crossroadStartPointModels = startPointDto.crossroadStartPoints.SelectArraySafe(r =>
                new StoryTrailQuestCrossroadStartPointModel(r.crossroadId));
            return new StoryTrailQuestStartPointsModel(roadStartPointModels, crossroadStartPointModels);
        }
    }
}
