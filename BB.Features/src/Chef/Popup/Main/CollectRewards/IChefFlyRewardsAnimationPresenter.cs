/*
 * Disposable presenter contract. Initialize takes the reward array, AnimateAsync plays the fly
 * animation from a container node in a view context, and Priority places the presenter in the
 * reward-kind ordering.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards
{
    internal interface IChefFlyRewardsAnimationPresenter : IDisposable
    {
        ChefRewardsAnimationPriority Priority { get; }
        void Initialize(RewardModel[] rewards);
        Task AnimateAsync(ContainerNode flyFromNodeSource, IViewContext viewContext, CancellationToken token);
    }
}
