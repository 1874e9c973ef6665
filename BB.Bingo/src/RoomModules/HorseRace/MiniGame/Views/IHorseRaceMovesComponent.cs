/*
 * Moves display contract: a cancellable async display of a move count, plus showing the title.
 */
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceMovesComponent
    {
        Task ShowMovesAsync(int value, CancellationToken cancellationToken);
        void ShowTitle();
    }
}
