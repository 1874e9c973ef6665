/*
 * Reports whether the tournament round-metrics plug-in is active, read from the contests
 * round-metrics setting each time it is asked. Collect ignores the city module data and returns
 * the fixed id, the plug-in type and that flag.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PlayerTournament.Settings;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundMetrics
{
    internal class PlayerTournamentRoundMetricsInfoProvider : IPlayerTournamentRoundMetricsInfoProvider, IModuleCollector
    {
        private readonly IPlayerTournamentSettings _playerTournamentSettings;

        public PlayerTournamentRoundMetricsInfoProvider(IPlayerTournamentSettings playerTournamentSettings)
        {
            _playerTournamentSettings = playerTournamentSettings;
        }

        public bool IsActive => _playerTournamentSettings.IsContestsRoundMetricsEnabled;

        public string Id => "PlayerTournamentRoundMetricsInfoProvider";

        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto cityModuleDto)
        {
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
