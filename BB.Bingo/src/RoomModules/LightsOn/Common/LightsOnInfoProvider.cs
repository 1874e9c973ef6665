/*
 * Collects the lights-on module from the city modules dto and exposes its skin, mini-game asset
 * paths and rewards. Collect rebuilds the info model and paths only when the dauber and graphics
 * names are all non-blank. The reward model is rebuilt or cleared on every call. The module
 * reports itself active only while a model exists and is not hidden.
 */
using System;
using BB.Bingo.RoomModules.LightsOn.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;
using Packages;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
    internal class LightsOnInfoProvider : ILightsOnInfoProvider, IModuleCollector
    {
        public LightsOnInfoModel Model { get; private set; }
        public LightsOnRewardModel LightsOnReward { get; private set; }

        /// <summary>
        /// False until a valid dto has been collected.
        /// </summary>
        public bool IsActive => Model?.IsActive == true;

        public string SkinName => Model.ModName;

        public string Id => "lights_on";
        public ModuleType Type => ModuleType.PlugIn;

        public bool HasLightsOnRewards => LightsOnReward?.HasRewards == true;

        public LightsOnMiniGamePathsData MiniGamePaths { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.lights_on;
            if (dto != null &&
                !string.IsNullOrWhiteSpace(dto.dauber_standard) &&
                !string.IsNullOrWhiteSpace(dto.dauber_super) &&
                !string.IsNullOrWhiteSpace(dto.gfx))
            {
                // When the check fails, Model and MiniGamePaths keep the values from an earlier
                // Collect.
                Model = dto.ToModel();
                MiniGamePaths = CreateMiniGamePaths(Model);
            }

            // The result is null when the dto or its rewards list is missing or empty, so stale
            // rewards never carry over.
            LightsOnReward = dto?.rewards.IsNullOrEmpty() == false
                ? LightsOnReward = dto.ToLightOnRewardModel()
                : null;
            return new CollectResult(Id, Type, IsActive);
        }

        private static LightsOnMiniGamePathsData CreateMiniGamePaths(LightsOnInfoModel model) =>
            new LightsOnMiniGamePathsData(
                minigamePath: PackageList.GetMinigamePath(model.ModName),
                itemPath: PackageList.GetFeatureModFullPath(model.ModName, "minigame_item_anim.object"),
                rewardPath: PackageList.GetFeatureModFullPath(model.ModName, "reward.object"));
    }
}
