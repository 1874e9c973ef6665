/*
 * The tournament icon on a card, shown for a given mode or hidden; both calls are awaitable.
 */
using BB.Assets;

using ContentSystem.Scenes;

using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.Round.Views
{
    public interface ITournamentCardIconView : IContentView, IDisposableOwner
    {
        Task ShowAsync(int mode);
        Task HideAsync();
    }
}
