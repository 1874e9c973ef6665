/*
 * Adds and removes reward views for progress items; removing takes the same model-and-view pair
 * that adding does.
 */
using BB.Assets;
using BB.Bingo.RoomModules.PlayerTournament.Common;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    internal interface IPlayerTournamentItemIconComponent
    {
        void AddItem(PlayerTournamentProgressItemModel model, IContentView rewardView);
        void RemoveItem(PlayerTournamentProgressItemModel model, IContentView rewardView);
    }
}
