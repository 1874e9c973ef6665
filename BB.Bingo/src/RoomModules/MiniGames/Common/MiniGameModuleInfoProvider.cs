/*
 * Collects mini-game definitions from the city module DTO and exposes the first one as the game to
 * run. Collect replaces the stored array only when available_games is non-empty. A null or empty
 * list keeps whatever an earlier call stored, so IsActive can stay true. Each call reports the
 * "minigames" id, the plug-in type and the active flag.
 */
using System.Linq;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal class MiniGameModuleInfoProvider : IModuleCollector, IMiniGameModuleInfoProvider
    {
        /// <summary>
        /// Starts empty so IsActive is false and TryGetMiniGame returns false before any Collect.
        /// </summary>
        private MiniGameModel[] _miniGames = new MiniGameModel[0];

        public bool IsActive => _miniGames.Length > 0;
        
        public string Id => "minigames";
        
        public ModuleType Type => ModuleType.PlugIn;
        
        public bool TryGetMiniGame(out MiniGameModel model)
        {
            model = _miniGames.FirstOrDefault();
            
            return model != null;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var miniGamesDto = modulesDto.minigames;

            if (miniGamesDto != null)
            {
                if (miniGamesDto.available_games?.Length > 0)
                {
                    _miniGames = miniGamesDto.available_games
                        .Select(g => g.ToModel())
                        .ToArray();
                }
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
