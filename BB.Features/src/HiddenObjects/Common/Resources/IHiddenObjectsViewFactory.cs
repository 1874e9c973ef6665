/*
 * Creates the hidden-objects views, one member per screen, popup or element, keyed by a theme id
 * or a level theme id. Every member but CreateCardView is asynchronous, takes a cancellation token
 * and wraps its view in an IOperationResult that the caller unpacks. Members that take an
 * IViewContext receive the caller's context. The postcard, card, easter-egg, better-with-sounds,
 * penalty and instant-rewards members are built without one.
 */
namespace BB.Features.HiddenObjects.Common.Resources
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.HiddenObjects.Common.Models;
    using BB.Features.HiddenObjects.Minigame.Level.Views;
    using BB.Features.HiddenObjects.Minigame.Saga.Views;
    using BB.Features.HiddenObjects.Narrative.Views;
    using BB.Features.HiddenObjects.Tutorial.Views;
    using BB.Features.Models.Rewards;
    using Core;

    internal interface IHiddenObjectsViewFactory
    {
        Task<IOperationResult<IHiddenObjectsSagaPopupView>> CreateSagaPopupViewAsync(int themeId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsRefundPopupView>> CreateRefundPopupViewAsync(int themeId, int amount, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IContentView>> CreatePostcardViewAsync(int levelThemeId, CancellationToken token);

        /// <summary>
        /// Synchronous, unlike the other members, so building a card needs no await and cannot be
        /// cancelled.
        /// </summary>
        IHiddenObjectsCardView CreateCardView(int levelThemeId);

        Task<IOperationResult<IHiddenObjectsSagaCompletePopupView>> CreateSagaCompletePopupViewAsync(int themeId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsSagaEasterEggPopupView>> CreateSagaEasterEggPopupViewAsync(int themeId, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsBetterWithSoundsPopupView>> CreateBetterWithSoundsPopupViewAsync(int themeId, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsLevelControlPopupView>> CreateLevelControlPopupViewAsync(int themeId, int levelThemeId, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// Returns the icon and silhouette as a named tuple inside one result, so both views for an
        /// item arrive together or the whole result fails.
        /// </summary>
        Task<IOperationResult<(IContentView icon, IContentView silhouette)>> CreateSlotItemViewsAsync(int levelThemeId, int itemId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsPenaltyView>> CreatePenaltyViewAsync(int themeId, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsInstantRewardsView>> CreateInstantRewardsViewAsync(int themeId, RewardModel[] rewardViews, CancellationToken token);

        /// <summary>
        /// Takes the level rewards and the instant rewards as separate arrays, matching the popup's
        /// LevelRewardsComponent and InstantRewardsComponent.
        /// </summary>
        Task<IOperationResult<IHiddenObjectsLevelCompletePopupView>> CreateLevelCompletePopupViewAsync(int themeId, CompletedParts completedParts, RewardModel[] levelRewardViews, RewardModel[] instantRewardViews, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsTutorialView>> CreateTutorialViewAsync(int themeId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IHiddenObjectsNarrativeView>> CreateNarrativeViewAsync(int themeId, IViewContext viewContext, CancellationToken token);
    }
}
