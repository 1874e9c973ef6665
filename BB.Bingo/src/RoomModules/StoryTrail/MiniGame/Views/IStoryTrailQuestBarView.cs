/*
 * Declares a disposable quest bar view that holds a rewards component and raises two events
 * without arguments. It sets collected against required item counts. It offers synchronous show,
 * hide and state setters, plus awaitable, token-cancellable steps for collecting items, completing
 * quests, the tutorial and the initial states.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailQuestBarView : IContentView, IDisposableOwner, IDisposable
    {
        event Action ReadyToPopupCounter;

        event Action ReadyToChangeCollectedItemsCount;
        
        IRewardsComponent RewardsComponent { get; }
        
        void SetCollectedItemsCount(int collectedItemsCount, int requiredItemsCount);
        Task IndicateCollectedItemsCountChangingAsync(CancellationToken token);
        void SetDefaultPanelState();

        void Show();
        void Hide();
        void FinishTutorial();
        Task CollectItemAsync(CancellationToken token);
        Task CompleteQuestAsync(CancellationToken token);

        /// <summary>
        /// tutorialBubbleDurationMs is an int in milliseconds, matching the parameter of the same
        /// name in ShowProgressAsync.
        /// </summary>
        Task ShowTutorialAsync(int tutorialBubbleDurationMs, CancellationToken token);

        Task ShowInitStateAsync(CancellationToken token);

        Task ShowNextQuestInitStateAsync(CancellationToken token);

        Task HideOverlayAsync(CancellationToken token);
    }
}
