/*
 * Declares a disposable quest-completion view with a rewards component, a setter for collected
 * versus required item counts and an awaitable ShowAsync.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailQuestCompletedView : IContentView, IDisposableOwner, IDisposable
    {
        IRewardsComponent RewardsComponent { get; }
        
        void SetQuestItemsCount(int collectedItemsCount, int requiredItemsCount);

        Task ShowAsync();
    }
}
