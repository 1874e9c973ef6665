/*
 * Command contract that shows the leaderboard unlocked popup in a view context and accepts a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CookingFlow.LeaderBoardUnlocked
{
    internal interface IShowLeaderBoardUnlockedPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
