/*
 * Holds the current player tournament info model and updates it from an update model, on top of
 * module and skin info.
 */
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal interface IPlayerTournamentInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        PlayerTournamentInfoModel InfoModel { get; }

        void UpdateInfoModel(PlayerTournamentInfoUpdateModel infoUpdateModel);
    }
}
