/*
 * Asynchronous factory for the scratch-card views, where every creator takes a theme id and a
 * CancellationToken. Most creators wrap the view they build in an OperationResult, so callers
 * check the result before they use the view. CreateMilestonesAsync returns only an
 * IOperationResult: it builds no view of its own and works on a progress map component passed in.
 * GetMainConfigAsync returns the config directly. Several creators also take the models that fill
 * the view, such as a milestone progress, a spend model or a card entity, together with a card
 * number.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.Features.ScratchCards.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.ScratchCards.Infrastructure;

internal interface IScratchCardsViewsFactory
{
    Task<OperationResult<IScratchCardsMainView>> CreateMainPopupAsync(
        int themeId,
        ProgressMapModel milestoneProgress,
        IViewContext viewContext,
        CancellationToken token);

    /// <summary>
    /// T is constrained to IScratchCardsSubGameView, so the caller picks the concrete sub-game
    /// interface it expects back; index selects which sub-game to create.
    /// </summary>
    Task<OperationResult<T>> CreateSubGameAsync<T>(
        int themeId,
        int index,
        IViewContext viewContext,
        CancellationToken token) where T : IScratchCardsSubGameView;

    Task<OperationResult<IScratchCardsLootTableView>> CreateLootTableAsync(int themeId, CancellationToken token);

    Task<OperationResult<IScratchCardsLootTableRewardContainerView>> CreateRewardContainerAsync(int themeId, CancellationToken token);

    Task<OperationResult<IScratchCardsTileRewardView>> CreateTileRewardAsync(
        int themeId,
        ScratchCardsCardEntityModel cardEntityModel,
        int cardNumber,
        CancellationToken token);

    Task<OperationResult<IScratchCardsInfoView>> CreateInfoPopupAsync(int themeId, CancellationToken token);

    Task<OperationResult<IScratchCardsProgressMapPopup>> CreateProgressMapPopupAsync(
        int themeId,
        ProgressMapModel milestoneProgress,
        CancellationToken token);

    Task<OperationResult<IScratchCardsWinView>> CreateWinViewAsync(
        int themeId,
        ScratchCardsSummaryItemModel model,
        int cardNumber,
        CancellationToken token);

    Task<OperationResult<IScratchCardsSubGameSummaryView>> CreateSubGameSummaryViewAsync(
        int themeId,
        ScratchCardsSpendModel model,
        int selectedCardNumber,
        CancellationToken token);

    /// <summary>
    /// Builds an array of reward views, one set for the given entities at one card number. isSmall
    /// selects the small variant, and rewardModel is supplied along with the entities.
    /// </summary>
    Task<OperationResult<IScratchCardsSubGameRewardView[]>> CreateRewardsListAsync(
        int themeId,
        IReadOnlyList<ScratchCardsCardEntityModel> entities,
        int cardNumber,
        bool isSmall,
        RewardModel rewardModel,
        CancellationToken token);

    Task<OperationResult<IScratchCardsRoundPrizePopup>> CreateRoundPrizePopupAsync(
        int themeId,
        IReadOnlyList<RewardModel> rewardsModel,
        CancellationToken token);

    Task<IOperationResult> CreateMilestonesAsync(
        int themeId,
        IProgressMapComponent progressMapComponent,
        ProgressMapModel milestoneProgress,
        CancellationToken token);

    /// <summary>
    /// Returns ScratchCardsConfig without an OperationResult wrapper, so there is no success flag
    /// to inspect.
    /// </summary>
    Task<ScratchCardsConfig> GetMainConfigAsync(int themeId, CancellationToken token);
}
