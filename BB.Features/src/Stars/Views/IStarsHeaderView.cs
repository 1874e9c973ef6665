/*
 * A header view that takes star indicator views keyed by milestone and plays the milestone
 * animations as awaitable tasks; only the fireworks animation takes no milestone.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.Stars.Views
{
    public interface IStarsHeaderView : IContentView, IDisposableOwner
    {
        void AddIndicator(IStarIndicatorView view, int milestone);
        Task ShowFirstWinMilestoneAnimationAsync(int milestone);
        Task ShowMiddleWinMilestoneAnimationAsync(int milestone);
        Task ShowUnlockMilestoneAnimationAsync(int milestone);
        Task ShowFireworksMilestoneAnimationAsync();
        Task ShowLastWinMilestoneAnimationAsync(int milestone);
    }
}
