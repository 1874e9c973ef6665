/*
 * Converts one obstacle-trail payload into four separate models: skin info, map progress, the
 * optional minigame, and a reward summary. Each public method reads the same payload on its own,
 * and they share small private mappers for levels, obstacles, tools, map positions and completed
 * obstacles. Every reward list passes through the injected reward converter. The minigame and
 * summary conversions both depend on whether the payload has a minigame section, and return null
 * or the shared empty summary when it does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using Ioc;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal class ObstacleTrailDataConverter : IObstacleTrailDataConverter
    {
        /// <summary>
        /// Used by every mapper that carries rewards; the static tool and map-position mappers do
        /// not need it.
        /// </summary>
        private readonly IRewardConverter _rewardConverter;
        
        public ObstacleTrailDataConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }
        
        public ObstacleTrailInfoModel ToInfoModel(ObstacleTrailDto dto)
        {
            return new ObstacleTrailInfoModel(dto.skinName);
        }

        /// <summary>
        /// Both the current position and the level list come from the progress map, not from any
        /// minigame trail.
        /// </summary>
        public ObstacleTrailProgressModel ToProgressModel(ObstacleTrailDto dto)
        {
            return new ObstacleTrailProgressModel(
                dto.isMinigameNeverTriggered, 
                ToMapProgressModel(dto.progressMap.currentProgress), 
                dto.inventoryTools
                    .SelectArray(ToInventoryModel), 
                dto.progressMap.levels
                    .SelectArray(ToLevelModel)
            );
        }

        /// <summary>
        /// A missing minigame section yields null, which the info provider reads as an inactive
        /// minigame. Initial and dropped tools share one tool mapper, and each trail becomes a game
        /// model with its levels and completed obstacles.
        /// </summary>
        public ObstacleTrailMiniGameModel ToMiniGameModel(ObstacleTrailDto dto)
        {
            return dto.minigame != null ? new ObstacleTrailMiniGameModel(
                dto.minigame.isTutorialShouldBeShown,
                dto.minigame.tutorialDisplayDuration,
                dto.minigame.collectedItemsAmount,
                dto.minigame.initialInventoryTools
                    .SelectArray(ToInventoryModel),
                dto.minigame.droppedTools
                    .SelectArray(ToInventoryModel),
                dto.minigame.trails
                    .SelectArray(ToGameModel)
            ) : null;
        }
        
        public ObstacleTrailSummaryModel ToSummaryModel(ObstacleTrailDto dto) 
        {
            if (dto.minigame == null) 
            {
                return ObstacleTrailSummaryModel.Empty;
            }

            // Rewards the payload reports for completed obstacles and levels, in trail order, with
            // obstacles before levels within each trail.
            var unresolvedRewards = new List<RewardModel>();
            var completedLevels = new List<ObstacleTrailLevelModel>();
            // Rewards as defined on each completed obstacle in the trail's level layout, one list
            // per completed obstacle.
            var uninitializedRewards = new List<RewardModel>();

            foreach (var gameDto in dto.minigame.trails) 
            {
                foreach (var completedObstacle in gameDto.completedObstacles)
                {
                    unresolvedRewards.AddRange(
                        completedObstacle.rewards
                            .SelectArray(r => _rewardConverter.Convert(r))
                    );

                    // The lookup matches numbers, not array positions, and stays within this
                    // trail. For example, levelNumber 2 with obstacleNumber 3 picks the level
                    // numbered 2 and its obstacle numbered 3. First throws if either number is
                    // absent, which aborts the whole summary.
                    var obstacle = gameDto
                        .levels
                        .First(l => l.number == completedObstacle.levelNumber)
                        .obstacles
                        .First(o => o.number == completedObstacle.obstacleNumber);

                    uninitializedRewards.AddRange(
                        obstacle.rewards
                            .SelectArray(r => _rewardConverter.Convert(r))
                    );
                }

                // Example: two completed obstacles with one reward each, plus one completed level
                // with two rewards, leave four entries in unresolvedRewards and one level in
                // completedLevels.
                foreach (var completedLevel in gameDto.completedLevelRewards) 
                {
                    unresolvedRewards.AddRange(
                        completedLevel.rewards
                            .SelectArray(r => _rewardConverter.Convert(r))
                    );
                    
                    // Same rule as for obstacles: if the level number is not in this trail, First
                    // throws.
                    completedLevels.Add(ToLevelModel(gameDto
                        .levels
                        .First(l => l.number == completedLevel.levelNumber))
                    );
                }
            }
            
            // The argument order is the defined obstacle rewards, then the completed levels, then
            // the reported rewards.
            return new ObstacleTrailSummaryModel(
                dto.minigame.collectedItemsAmount,
                dto.minigame.droppedTools
                    .SelectArray(ToInventoryModel),
                uninitializedRewards,
                completedLevels,
                unresolvedRewards
            );
        }   

        private ObstacleTrailLevelModel ToLevelModel(ObstacleTrailLevelDto dto)
        {
            return new ObstacleTrailLevelModel(
                dto.number,
                dto.rewards.SelectArray(r => _rewardConverter.Convert(r)),
                dto.obstacles.SelectArray(ToObstacleModel)
            );
        }

        private ObstacleTrailObstacleModel ToObstacleModel(ObstacleTrailObstacleDto dto)
        {
            return new ObstacleTrailObstacleModel(
                dto.id,
                dto.completionTooltipCanBeShown,
                dto.number,
                dto.toolAmountNeeded,
                dto.toolTypeNeeded,
                dto.rewards.SelectArray(r => _rewardConverter.Convert(r)),
                dto.showTooltip
            );
        }
        
        private static ObstacleTrailToolModel ToInventoryModel(ObstacleTrailToolDto dto)
        {
            return new ObstacleTrailToolModel(dto.toolType, dto.amount);
        }

        private static ObstacleTrailMapProgressModel ToMapProgressModel(ObstacleTrailMapProgressDto dto)
        {
            return new ObstacleTrailMapProgressModel(dto.levelNumber, dto.obstacleNumber, dto.progressOnObstacle);
        }

        private ObstacleTrailGameModel ToGameModel(ObstacleTrailGameDto dto)
        {
            return new ObstacleTrailGameModel(
                dto.id,
                ToMapProgressModel(dto.startPosition),
                ToMapProgressModel(dto.endPosition),
                dto.levels.SelectArray(ToLevelModel),
                dto.completedObstacles.SelectArray(ToCompletedObstacleModel)
            );
        }
        
        private ObstacleTrailCompleteObstacleModel ToCompletedObstacleModel(ObstacleTrailCompletedObstacleDto dto)
        {
            return new ObstacleTrailCompleteObstacleModel(
                dto.levelNumber,
                dto.obstacleNumber,
                dto.isLast,
                dto.rewards.SelectArray(r => _rewardConverter.Convert(r))
            );
        }
        
        private ObstacleTrailCompletedLevelModel ToCompletedLevelModel(ObstacleTrailCompletedLevelDto dto)
        {
            return new ObstacleTrailCompletedLevelModel(
                dto.levelNumber,
                dto.rewards.SelectArray(r => _rewardConverter.Convert(r))
            );
        }
    }
}
