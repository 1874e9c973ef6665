/*
 * Holds the round-players module state for a room. Collect converts the room DTO's round_players
 * section into an info model and reports whether the module is present. IsActive and SkinName are
 * derived from that model, so they reflect only the latest Collect call.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    internal class RoundPlayersInfoProvider : IRoundPlayersInfoProvider, IModuleCollector
    {
        private readonly IRoundPlayersDataConverter _roundPlayersDataConverter;

        public RoundPlayersInfoProvider(IRoundPlayersDataConverter roundPlayersDataConverter)
        {
            _roundPlayersDataConverter = roundPlayersDataConverter;
        }

        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Throws while the module is inactive, because InfoModel is then null.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "round_players";

        public ModuleType Type => ModuleType.PlugIn;

        public RoundPlayersInfoModel InfoModel { get; private set; }

        public RoundPlayersConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            // Each call replaces any earlier model; a missing round_players section makes the
            // module inactive.
            InfoModel = _roundPlayersDataConverter.ToInfoModel(modulesDto.round_players);
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
