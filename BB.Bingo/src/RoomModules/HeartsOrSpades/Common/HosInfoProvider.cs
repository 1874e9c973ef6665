/*
 * Turns the "hos" section of the server's city modules into the models the hearts-or-spades module
 * reads. Each Collect call that receives a section rebuilds the info, round and minigame models
 * from it. It then reports the module's id, plug-in type and whether the module is active. The
 * models are only ever replaced, never cleared.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    /// <summary>
    /// Holds the hearts-or-spades state from the server's "hos" section of the city modules.
    /// </summary>
    internal class HosInfoProvider : IHosInfoProvider, IModuleCollector
    {
        private string _skinName;

        public HosInfoModel InfoModel { get; private set; }
        public HosMinigameModel MinigameModel { get; private set; }
        public HosRoundModel RoundModel { get; private set; }

        /// <summary>
        /// A section without levels has no mini game to play.
        /// </summary>
        public bool IsMinigameProvided => MinigameModel != null;

        /// <summary>
        /// Active once a "hos" section has arrived.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public string SkinName => _skinName;
        public string Id => "hos";
        public ModuleType Type => ModuleType.PlugIn;

        /// <summary>
        /// Data without a "hos" section keeps the models of the previous call.
        /// </summary>
        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.hos;
            if (dto != null)
            {
                // The skin name is kept in its own field and also passed into the info model.
                _skinName = dto.skinName;
                InfoModel = new HosInfoModel(dto.skinName, dto.isHiddenMode, dto.promoSeconds);
                // A missing max-rewards list gives a round model with no mode entries. Each mode
                // keeps only the first of its current rewards and the first of its old rewards.
                RoundModel = new HosRoundModel(
                    (dto.maxRewards ?? new HosMaxRewardsDto[0]).Select(r => new HosModeMaxRewardModel(r.modeId,
                        FirstReward(r.currentRewards), FirstReward(r.oldRewards))).ToArray(),
                    dto.showBcsWidget);
                MinigameModel = dto.levels != null && dto.levels.Length > 0
                    ? new HosMinigameModel(dto.timeLimit, dto.livesCount, dto.jokerLevelUp,
                        dto.levels.Select(ToLevelModel).ToArray(), dto.itemsToActivate, dto.collectedItems)
                    : null;
            }

            // The models are never reset to null, so a module that was active once still reports
            // active after later calls without a section.
            return new CollectResult(Id, Type, IsActive);
        }

        /// <summary>
        /// A null reward list anywhere along the chain gives a null reward. Additional rewards are
        /// all converted, and stay null if any link in their chain is null.
        /// </summary>
        private static HosLevelModel ToLevelModel(HosLevelDto dto) =>
            new HosLevelModel(dto.isAutoComplete, dto.isWon, dto.isJoker, dto.livesUsed,
                FirstReward(dto.reward?.currentRewards), FirstReward(dto.reward?.oldRewards),
                dto.additionalRewards?.currentRewards?.Select(r => r.ToModel()).ToArray());

        /// <summary>
        /// Only the first reward is converted and later entries are dropped; a null or empty array
        /// gives null.
        /// </summary>
        private static RewardModel FirstReward(RewardDto[] rewards) =>
            rewards == null || rewards.Length == 0 ? null : rewards[0].ToModel();
    }
}
