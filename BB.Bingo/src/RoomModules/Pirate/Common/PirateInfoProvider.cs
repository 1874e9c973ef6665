/*
 * Holds the Pirate module's state for a room. Collect turns the pirate part of incoming module
 * data into info, round and minigame models through the data converter, then reports whether the
 * module is active. Configs arrive separately through SetConfigs, and Collect never touches them.
 * The path resolver and other consumers read these properties, so Collect must have produced an
 * InfoModel before SkinName is read.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    internal class PirateInfoProvider : IPirateInfoProvider, IModuleCollector
    {
        private readonly IPirateDataConverter _dataConverter;

        public PirateInfoProvider(IPirateDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Throws NullReferenceException if read while the module is inactive, because InfoModel is
        /// then null.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "pirate";

        public ModuleType Type => ModuleType.PlugIn;

        public PirateInfoModel InfoModel { get; private set; }

        public PirateRoundModel RoundModel { get; private set; }

        public PirateMinigameModel MinigameModel { get; private set; }

        public PirateConfigModel GeneralConfig { get; private set; }

        public PirateMiniGameConfigModel MinigameConfig { get; private set; }

        public void SetConfigs(PirateConfigModel generalConfig, PirateMiniGameConfigModel minigameConfig)
        {
            GeneralConfig = generalConfig;
            MinigameConfig = minigameConfig;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var pirateDto = modulesDto.pirate;
            // When the pirate data is absent, the earlier models stay in place, so IsActive keeps
            // its previous value.
            if (pirateDto != null)
            {
                InfoModel = _dataConverter.ToInfoModel(pirateDto);
                RoundModel = _dataConverter.ToRoundModel(pirateDto);
                MinigameModel = pirateDto.miniGame != null
                    ? _dataConverter.ToMiniGameModel(pirateDto.miniGame)
                    : null;
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
