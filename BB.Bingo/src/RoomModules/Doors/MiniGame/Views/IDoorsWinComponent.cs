/*
 * Win display set from an int amount, then played through an awaitable, cancellable call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsWinComponent
    {
        void Initialize(int amount);
        Task PlayAsync(CancellationToken cancellationToken);
    }
}
