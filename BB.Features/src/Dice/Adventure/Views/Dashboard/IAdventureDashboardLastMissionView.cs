/*
 * Declares the last dashboard mission view, which adds an event rewards component on top of the
 * ordinary mission view members.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
    internal interface IAdventureDashboardLastMissionView : IAdventureDashboardMissionView, IContentView, IDisposableOwner
    {
        IRewardsComponent EventRewardsComponent { get; }
    }
}
