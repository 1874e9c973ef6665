/*
 * Builds the views played as fly-out animations for each step of a craft round's progress. Only
 * tier-completion steps get views: one fly view per supported reward (credits) and a configured
 * number of market-currency fly views for the tier's market-currency reward. Every other step gets
 * the empty model. The per-item tasks are combined through
 * TransactionsFacade.CreateAllOrDisposeAsync, so the caller gets one result over the whole step
 * list, and the views themselves come from the injected ICraftViewFactory.
 */
namespace BB.Features.Craft.MiniGame.Animations;

using BB.Features;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.Common.Resources;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

internal class CraftMiniGameAnimationViewFactory : ICraftMiniGameAnimationViewFactory
{
    private readonly ICraftViewFactory _viewFactory;

    /// <summary>
    /// Reward types that get a fly rewards view; rewards of any other type are filtered out before
    /// a view is requested.
    /// </summary>
    private readonly RewardType[] _supportedFlyRewardViewsTypes =
    {
        RewardType.Credits
    };

    public CraftMiniGameAnimationViewFactory(ICraftViewFactory viewFactory)
    {
        _viewFactory = viewFactory;
    }

    public Task<IOperationResult<CraftRoundProgressAnimationViewModel[]>> CreateRoundProgressAnimationViewsAsync(string themeName, IReadOnlyList<CraftProgressStepModel> steps, int marketCurrencyViewsPerAnimationCount, CancellationToken token)
    {
        // Each step maps to exactly one task, so positions line up with the steps; non-tier steps
        // get an already completed task wrapping CraftRoundProgressAnimationViewModel.Empty.
        IEnumerable<Task<IOperationResult<CraftRoundProgressAnimationViewModel>>> tasks = steps.Select(
            s => s.StepType is CraftProgressStepType.TierCompleted
                ? CreateTierProgressAnimationViewsAsync(themeName, s, marketCurrencyViewsPerAnimationCount, token)
                : Task.FromResult(new OperationResult<CraftRoundProgressAnimationViewModel>(CraftRoundProgressAnimationViewModel.Empty)).AsInterfaceAsync()
        );

        return TransactionsFacade.CreateAllOrDisposeAsync(
            token,
            TransactionFacadeHelper.WrapTasksWithFunc(tasks)
        ).AsInterfaceAsync();
    }

    /// <summary>
    /// Creates reward views first and market-currency views second, checking cancellation after
    /// each await. An array stays null when its operation did not complete, and the model is still
    /// built from whatever did complete.
    /// </summary>
    private async Task<IOperationResult<CraftRoundProgressAnimationViewModel>> CreateTierProgressAnimationViewsAsync(string themeName, CraftProgressStepModel stepModel, int marketCurrencyViewsPerAnimationCount, CancellationToken token)
    {
        ICraftFlyRewardsView[] flyRewardsViews = null;
        IOperationResult<ICraftFlyRewardsView[]> flyRewardViewCreationOperation = await CreateCraftFlyRewardsViewsAsync(themeName, stepModel, token);
        // On cancellation the finished operation is disposed if it completed, and a result without
        // a value is returned, since these views will never reach a caller.
        if (token.IsCancellationRequested)
        {
            flyRewardViewCreationOperation.DisposeIfCompleted();

            return new OperationResult<CraftRoundProgressAnimationViewModel>();
        }

        if (flyRewardViewCreationOperation.IsCompleted)
        {
            flyRewardsViews = flyRewardViewCreationOperation.Result;
        }

        ICraftFlyMarketCurrencyView[] flyMarketCurrencyViews = null;
        IOperationResult<ICraftFlyMarketCurrencyView[]> flyMarketCurrencyiewCreationOperation = await CreateCraftFlyMarketCurrencyViewsAsync(themeName, stepModel, marketCurrencyViewsPerAnimationCount, token);
        if (token.IsCancellationRequested)
        {
            flyMarketCurrencyiewCreationOperation.DisposeIfCompleted();
            // The reward views from the first stage were already taken out of their operation, so
            // they are disposed here one by one.
            flyRewardsViews?.ForEach(v => v.Dispose());

            return new OperationResult<CraftRoundProgressAnimationViewModel>();
        }

        if (flyMarketCurrencyiewCreationOperation.IsCompleted)
        {
            flyMarketCurrencyViews = flyMarketCurrencyiewCreationOperation.Result;
        }

        return new OperationResult<CraftRoundProgressAnimationViewModel>(
            new CraftRoundProgressAnimationViewModel(flyRewardsViews, flyMarketCurrencyViews)
        );
    }

    /// <summary>
    /// When the tier has no credits rewards, returns a result without a value instead of starting
    /// an empty batch.
    /// </summary>
    private Task<IOperationResult<ICraftFlyRewardsView[]>> CreateCraftFlyRewardsViewsAsync(string themeName, CraftProgressStepModel stepModel, CancellationToken token)
    {
        RewardModel[] rewards = stepModel.CurrentTierState.RewardViews
            .Where(x => x.Type.In(_supportedFlyRewardViewsTypes))
            .ToArray();

        if (rewards.IsNullOrEmpty())
        {
            return Task.FromResult(new OperationResult<ICraftFlyRewardsView[]>()).AsInterfaceAsync();
        }

        IEnumerable<Task<IOperationResult<ICraftFlyRewardsView>>> tasks = rewards.Select(r => CreateCraftFlyRewardsViewAsync(themeName, r, token));

        return TransactionsFacade.CreateAllOrDisposeAsync(
            token,
            TransactionFacadeHelper.WrapTasksWithFunc(tasks)
        ).AsInterfaceAsync();
    }

    private Task<IOperationResult<ICraftFlyRewardsView>> CreateCraftFlyRewardsViewAsync(string themeName, RewardModel reward, CancellationToken token)
    {
        // Credits is the only type handled; any other type yields a result without a value,
        // matching _supportedFlyRewardViewsTypes.
        if (reward.Type is RewardType.Credits)
        {
            return _viewFactory.CreateFlyCreditsViewAsync(token);
        }

        return Task.FromResult(new OperationResult<ICraftFlyRewardsView>()).AsInterfaceAsync();
    }

    private Task<IOperationResult<ICraftFlyMarketCurrencyView[]>> CreateCraftFlyMarketCurrencyViewsAsync(string themeName, CraftProgressStepModel stepModel, int count, CancellationToken token)
    {
        // Only the first CraftMarketCurrency reward of the tier is used; with none, no
        // market-currency views are made.
        RewardModel marketCurrencyReward = stepModel.CurrentTierState
            .RewardViews
            .FirstOrDefault(x => x.Type is RewardType.CraftMarketCurrency);

        if (marketCurrencyReward == null)
        {
            return Task.FromResult(new OperationResult<ICraftFlyMarketCurrencyView[]>()).AsInterfaceAsync();
        }

        // Requests count views for the same reward, e.g. count 3 gives three tasks and a
        // three-element array, while count 0 gives no tasks.
        IEnumerable<Task<IOperationResult<ICraftFlyMarketCurrencyView>>> tasks = Enumerable.Range(0, count)
            .Select(_ => _viewFactory.CreateFlyMarketCurrencyViewAsync(marketCurrencyReward, token));

        return TransactionsFacade.CreateAllOrDisposeAsync(
            token,
            TransactionFacadeHelper.WrapTasksWithFunc(tasks)
        ).AsInterfaceAsync();
    }
}
