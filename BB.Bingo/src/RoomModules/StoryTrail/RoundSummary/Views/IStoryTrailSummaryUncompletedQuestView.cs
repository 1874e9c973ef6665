/*
 * Round summary part for an uncompleted quest: it takes initial, collected and required item
 * counts, shows asynchronously, and raises ReadyToChangeCollectedItemsCount.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views
{
    internal interface IStoryTrailSummaryUncompletedQuestView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        event Action ReadyToChangeCollectedItemsCount;

        void SetItemsCount(int initialItemsCount, int collectedItemsCount, int requiredItemsCount);

        Task ShowAsync();
    }
}
