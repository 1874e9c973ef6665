/*
 * Collects the gacha part of the city module DTO into three optional models and reports whether
 * the feature is active. The views and resolvers read these models later. A model stays null until
 * a DTO brings the matching data.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Gacha.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    internal class GachaInfoProvider : IModuleCollector, IGachaInfoProvider
    { 
        /// <summary>
        /// Settable from outside. Collect resets it to false whenever a fresh minigame model
        /// arrives.
        /// </summary>
        public bool MinigameHasRewardsOnProgressBar { get; set; } 

        public GachaInfoModel InfoModel { get; private set; }
        public GachaMinigameModel MinigameModel { get; private set; }
        public GachaProgressBarModel ProgressBarModel { get; private set; }

        /// <summary>
        /// The feature is active only when both the skin info and the progress bar have been
        /// collected.
        /// </summary>
        public bool IsActive => InfoModel != null && IsProgressBarAvailable;

        public bool IsMinigameAvailable => MinigameModel != null;
        public bool IsProgressBarAvailable => ProgressBarModel != null; 

        /// <summary>
        /// Reads InfoModel directly, so it needs InfoModel to be set, for example when IsActive is
        /// true.
        /// </summary>
        public string SkinName => InfoModel.FeatureName;

        #region IModuleInfoProvider Members

        public string Id => "gacha";

        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            // Only the minigame model is cleared on each call. InfoModel and ProgressBarModel keep
            // their earlier values when the new DTO lacks gfx or current big rewards.
            MinigameModel = null;
            
            var gachaDto = modulesDto.gacha;

            if (gachaDto != null)
            { 
                if (!string.IsNullOrEmpty(gachaDto.gfx))
                {
                    InfoModel = gachaDto.ToInfoModel();
                }

                if (!gachaDto.spinsRewards.IsNullOrEmpty())
                {
                    MinigameModel = gachaDto.ToMinigameModel();
                    MinigameHasRewardsOnProgressBar = false;
                }

                if (!gachaDto.currentBigRewards.IsNullOrEmpty())
                {
                    ProgressBarModel = gachaDto.ToProgressbarModel();
                }
            }

            return new CollectResult(Id, Type, IsActive);
        }

        #endregion
    }
}
