/*
 * Takes a reward view and plays an awaitable fly animation with it.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal interface IBlastRewardFlyContainerView : IContentView
    {
        void SetRewardView(IContentView rewardView);
        Task FlyAsync();
    }
}
