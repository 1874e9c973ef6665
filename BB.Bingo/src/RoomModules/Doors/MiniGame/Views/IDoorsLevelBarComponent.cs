/*
 * Level bar that steps up through an awaitable, cancellable IncreaseAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsLevelBarComponent
    {
        Task IncreaseAsync(CancellationToken cancellationToken);
    }
}
