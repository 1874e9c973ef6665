/*
 * Adds the stored tournament icon to the collapsed dock of a featured-docks DTO, modifying the DTO
 * in place. This happens only when contests are enabled, hidden mode is off, a collapsed dock
 * exists and the icon storage holds an item. Otherwise the DTO is left untouched.
 */
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.PlayerTournament.Settings;

namespace BB.Features.PlayerTournament.Icon
{
    public class PlayerTournamentFeaturedDocksDtoCacheUpdater : IFeaturedDocksDtoCacheUpdater
    {
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly IPlayerTournamentIconStorage _playerTournamentIconStorage;

        public PlayerTournamentFeaturedDocksDtoCacheUpdater(IPlayerTournamentSettings playerTournamentSettings, IPlayerTournamentIconStorage playerTournamentIconStorage)
        {
            _playerTournamentSettings = playerTournamentSettings;
            _playerTournamentIconStorage = playerTournamentIconStorage;
        }

        public void Update(FeaturedDocksDto dto)
        {
            // The null-conditional chain lets a null DTO or a missing bingo section count as
            // having no collapsed dock, with no exception.
            var collapsedDock = dto?.bingo?.collapsed_dock != null;
            if (_playerTournamentSettings.IsContestsEnabled && !_playerTournamentSettings.IsContestsHiddenModeEnabled && collapsedDock)
            {
                var playerTournamentItemDto = _playerTournamentIconStorage.IconItem;
                if (playerTournamentItemDto != null)
                {
                    var items = dto.bingo.collapsed_dock.top_items;
                    // Arrays cannot grow, so a new array is built with the icon placed last. A
                    // null list becomes a one-item array. Nothing checks for an existing icon, so
                    // updating the same DTO twice adds it twice.
                    dto.bingo.collapsed_dock.top_items = items != null
                        ? items.Concat(new ItemDto[] {playerTournamentItemDto}).ToArray()
                        : new ItemDto[] {playerTournamentItemDto};
                }
            }
        }
    }
}
