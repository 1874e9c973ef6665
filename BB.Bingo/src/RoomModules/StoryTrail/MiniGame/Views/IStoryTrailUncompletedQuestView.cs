/*
 * Contract for the uncompleted quest view: it exposes a rewards component, shows asynchronously,
 * and displays collected against required item counts.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailUncompletedQuestView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }

        Task ShowAsync();
        void SetCollectedItemsCount(int collectedItemsCount, int requiredItemsCount);
    }
}
