/*
 * Milestone view on the stamp card with click and gift-viewed events, a rewards component, and
 * awaitable highlight and fly animations.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Milestones
{
    internal interface IChefSpecialDishMilestoneView : IContentView, IDisposableOwner, IDisposable
    {
        event Action MilestoneClicked;

        event Action GiftViewed;

        IRewardsComponent RewardsComponent { get; }

        Task HighlightAsync();

        Task FlyAsync();
    }
}
