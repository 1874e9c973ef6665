/*
 * Holds the current lightning state for a room and rebuilds its models whenever the module data is
 * collected. Collect turns the lightning_bonus DTO into info, round and mini-game models through
 * the converter. IsActive and IsMinigameActive only check whether those models exist. Path
 * resolvers and views then read the stored models, and SetConfig attaches a config that is loaded
 * separately.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    [UsedImplicitly]
    internal class LightningInfoProvider : ILightningInfoProvider, IModuleCollector
    {
        /// <summary>
        /// Seeded with one zero-valued entry for each of the four jackpot types, in the order Mini,
        /// Minor, Major, Grand.
        /// </summary>
        public IReadOnlyList<LightningJackpotAmountModel> JackpotAmounts { get; } = new List<LightningJackpotAmountModel>
        {
            new LightningJackpotAmountModel(LightningJackpotType.Mini, 0, 0),
            new LightningJackpotAmountModel(LightningJackpotType.Minor, 0, 0),
            new LightningJackpotAmountModel(LightningJackpotType.Major, 0, 0),
            new LightningJackpotAmountModel(LightningJackpotType.Grand, 0, 0)
        };

        private readonly ILightningDataConverter _lightningDataConverter;

        public LightningInfoProvider(ILightningDataConverter lightningDataConverter)
        {
            _lightningDataConverter = lightningDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public bool IsMinigameActive => MiniGameModel != null;
        /// <summary>
        /// Throws when InfoModel is null, so read this only while IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "lightning_bonus";
        public ModuleType Type => ModuleType.PlugIn;

        public LightningInfoModel InfoModel { get; private set; }
        public LightningRoundModel RoundModel { get; private set; }
        public LightningMiniGameModel MiniGameModel { get; private set; }
        public LightningConfig Config { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            LightningDto lightningDto = modulesDto.lightning_bonus;

            // When the DTO is absent, the models from the previous Collect are kept rather than
            // cleared, so IsActive still reflects the last data received.
            if (lightningDto != null)
            {
                InfoModel = _lightningDataConverter.ToInfoModel(lightningDto);
                RoundModel = _lightningDataConverter.ToRoundModel(lightningDto);
                // The mini-game model is built only when initial rewards are present. Otherwise it
                // is reset to null, which makes IsMinigameActive false.
                MiniGameModel = lightningDto.initial != null ? _lightningDataConverter.ToMiniGameModel(lightningDto) : null;
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public void SetConfig(LightningConfig config)
        {
            Config = config;
        }
    }
}
