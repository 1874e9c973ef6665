/*
 * Round summary part for a completed quest. It shows and hides asynchronously and takes initial,
 * collected and required item counts. It raises events when ready to show rewards or to change the
 * collected count, and rewards go into RewardsListPlaceholder. Recomplete and finish-recomplete
 * are separate awaitable steps.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views
{
    internal interface IStoryTrailSummaryCompletedQuestView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        event Action ReadyToShowRewards;
        event Action ReadyToChangeCollectedItemsCount;

        ContainerNode RewardsListPlaceholder { get; }

        void SetItemsCount(int initialItemsCount, int collectedItemsCount, int requiredItemsCount);

        Task ShowAsync();

        Task HideAsync();

        Task RecompleteAsync();

        Task FinishRecompleteAsync();

        void ShowCompleteAnimation();
    }
}
