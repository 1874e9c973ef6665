using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    /// <summary>
    /// The round mini-games module's state: active as the city's game options say
    /// (game_options.roundMiniGames).
    /// </summary>
    internal class RoundMiniGamesInfoProvider : IModuleInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }
        public string Id => "round_mini_games";
        public ModuleType Type => ModuleType.Basis;

        public CollectResult Collect(CityModuleDto data)
        {
            // Without the option, IsActive keeps its previous value.
            if (data.game_options?.roundMiniGames != null)
            {
                IsActive = data.game_options.roundMiniGames.isActive;
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
