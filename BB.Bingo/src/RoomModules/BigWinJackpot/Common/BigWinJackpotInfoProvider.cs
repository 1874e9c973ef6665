/*
 * Holds the jackpot module's configuration and its latest known winner for the room. Collect takes
 * the big_win_jackpot section of the city modules payload, converts it into InfoModel when the
 * section is present, and reports the module as active only if a model exists. IsIndicatorEnabled,
 * HasIndicatorStates, SkinName and TryGetIndicatorState all read InfoModel without a null check,
 * so they need Collect to have produced a model first.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    internal class BigWinJackpotInfoProvider : IBigWinJackpotInfoProvider, IModuleCollector
    {
        private readonly IBigWinJackpotDataConverter _bigWinJackpotDataConverter;

        public BigWinJackpotInfoProvider(IBigWinJackpotDataConverter bigWinJackpotDataConverter)
        {
            _bigWinJackpotDataConverter = bigWinJackpotDataConverter;
        }

        /// <summary>
        /// Guard for the other InfoModel-based members; check it before reading them.
        /// </summary>
        public bool IsActive => InfoModel != null;

        public bool IsIndicatorEnabled => InfoModel.Enabled;

        public bool HasIndicatorStates => InfoModel.IndicatorStates.Any();

        public bool HasLastWinner => LastWinner != null;

        public string SkinName => InfoModel.SkinName;
        public string Id => "big_win_jackpot";
        public ModuleType Type => ModuleType.PlugIn;

        public BigWinJackpotInfoModel InfoModel { get; private set; }

        public BigWinJackpotIndicatorConfig Config { get; set; }

        public BigWinJackpotWinModel LastWinner { get; set; }

        public bool TryGetIndicatorState(int mode, out BigWinJackpotIndicatorStateModel state)
        {
            return InfoModel.IndicatorStates.TryGetValue(mode, out state);
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var jackpotModulesDto = modulesDto.big_win_jackpot;

            // With no section, InfoModel keeps its previous value, which is null on a first call,
            // so the result reports the module as inactive.
            if (jackpotModulesDto is not null)
            {
                InfoModel = _bigWinJackpotDataConverter.ToInfoModel(jackpotModulesDto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
