/*
 * Holds the PvP module state for a room. Collect reads the pvp section of the city modules DTO
 * through the converter. The setters let the pre-round widget and round flow replace game data,
 * config and last-round rewards later.
 */
namespace BB.Bingo.RoomModules.Pvp.Common
{
    using BB.Bingo.Room.Modules.Common;
    using Room.Modules.Common;
    using Room.Modules.Common.Models;
    using Features.Communication.Authentication.Dto;
    using Models;
    using Features.Pvp.Core.Communication.Dtos;

    internal class PvpInfoProvider : IPvpInfoProvider, IModuleCollector
    {
        private readonly IPvpDataConverter _pvpDataConverter;

        public PvpInfoProvider(IPvpDataConverter pvpDataConverter)
        {
            _pvpDataConverter = pvpDataConverter;
        }

        /// <summary>
        /// Active once any Collect has produced info; nothing here sets InfoModel back to null.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public PvpInfoModel InfoModel { get; private set; }
        public PvpGameData GameData { get; private set; }
        public PvpRoundRewardsModel RoundRewardsModel { get; private set; }
        public PvpConfigModel Config { get; private set; }
        /// <summary>
        /// Reads through InfoModel, so it is only usable while IsActive.
        /// </summary>
        public string SkinName => InfoModel.ThemeName;
        public string Id =>"pvp";
        public ModuleType Type => ModuleType.PlugIn;

        /// <summary>
        /// When the pvp section is absent, earlier InfoModel and GameData stay as they were. The
        /// result then reports whatever activity an earlier Collect left.
        /// </summary>
        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var pvpModsDto = modulesDto.game_feature?.pvp;

            if (pvpModsDto != null)
            {
                InfoModel = _pvpDataConverter.ToInfoModel(pvpModsDto);
                GameData = _pvpDataConverter.ToGameData(pvpModsDto);
            }
            
            return new CollectResult(Id, Type, IsActive);
        }

        public void SetConfig(PvpConfigModel config)
        {
            Config = config;
        }
        
        public void SetLastRoundModel(PvpRoundRewardsModel rewardsModel)
        {
            RoundRewardsModel = rewardsModel;
        }

        public void SetGameData(PvpGameData gameData)
        {
            GameData = gameData;
        }

        /// <summary>
        /// Cleared after the summary has shown the rewards, so a later round without new rewards
        /// skips the summary.
        /// </summary>
        public void ResetLastRoundModel()
        {
            RoundRewardsModel = null;
        }
    }
}
