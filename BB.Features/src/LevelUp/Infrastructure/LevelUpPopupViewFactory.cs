/*
 * Loads the level-up popup scene and the view instances it animates, each through the resource
 * command with default download settings. The popup is created first. Its Config and
 * RewardsWithStarsCount then set how many flying and star views are made, and the model's
 * PopupRewards decide which reward kinds get any. On cancellation nothing is handed to the popup;
 * otherwise the created views go to the popup's setters.
 */
#region Using Directives

using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils;
using BB.Features.VisitAnimator.View;
using BB.UnitOfWork;
using BB.Utils;
using Core;

#endregion


namespace BB.Features.LevelUp.Infrastructure
{
    internal class LevelUpPopupViewFactory : ILevelUpPopupViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ILevelUpPopupPathResolver _pathResolver;


        public LevelUpPopupViewFactory(ICreateResourceCommand createResourceCommand, ILevelUpPopupPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<IOperationResult<ILevelUpPopup>> CreatePopupAsync(CancellationToken token)
        {
            return CreateViewAsync<ILevelUpPopup>(_pathResolver.ResolvePath(), token);
        }

        public async Task<IOperationResult> CreateFlyingRewardsAsync(ILevelUpPopup popup, LevelUpPopupModel model, CancellationToken token)
        {
            // Builds the view sets for four reward kinds in one CreateAllOrDisposeAsync call.
            // Chests are left out, which keeps the path resolver's throwing case from being hit.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateFlyViewsAsync<ILevelUpPopupTrickyFlyView>(LevelUpPopupReward.Coins, model, popup.Config, token),
                () => CreateFlyViewsAsync<ILevelUpPopupTrickyFlyView>(LevelUpPopupReward.Credits, model, popup.Config, token),
                () => CreateFlyViewsAsync<ILevelUpPopupSimpleFlyView>(LevelUpPopupReward.Powerups, model, popup.Config, token),
                () => CreateFlyViewsAsync<ILevelUpPopupStatusPointsFlyView>(LevelUpPopupReward.StatusPoints, model, popup.Config, token),
                token);

            // A cancelled load leaves the popup without reward views.
            if (result.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            // Tuple order follows the order of the factories passed above.
            var (coins, credits, powerups, statusPoints) = result.Result;

            popup.SetRewardViews(coins.Views, credits.Views, powerups.Views, statusPoints.Views);

            return OperationResult.Completed;
        }

        public async Task<IOperationResult> CreateWidgetStarsAsync(ILevelUpPopup popup, CancellationToken token)
        {
            // Creates one star view per reward the popup reports as having stars.
            var viewsCreationResult = await CreateViewsAsync<ILevelUpPopupWidgetStarsView>(
                _pathResolver.ResolveWidgetStarsPath(), popup.RewardsWithStarsCount, token);

            if (viewsCreationResult.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            popup.SetStarsViews(viewsCreationResult.Result.Views);

            return OperationResult.Completed;
        }

        private Task<IOperationResult<ViewsSet<TView>>> CreateFlyViewsAsync<TView>(
            LevelUpPopupReward reward, LevelUpPopupModel model, LevelUpPopupConfig config, CancellationToken token) where TView : IFlyView
        {
            // A kind with a zero total returns an empty set without loading or resolving a path.
            // HasRewards indexes the dictionary, so the kind must be one of its keys.
            if (!model.HasRewards(reward))
            {
                return Task.FromResult(new OperationResult<ViewsSet<TView>>(ViewsSet<TView>.Empty)).AsInterfaceAsync<ViewsSet<TView>>();
            }

            var path = _pathResolver.ResolveFlyingRewardPath(reward);
            var count = GetRewardsCount(reward, model, config);

            return CreateViewsAsync<TView>(path, count, token);
        }

        private Task<IOperationResult<ViewsSet<TView>>> CreateViewsAsync<TView>(string path, int count, CancellationToken token) where TView : IContentView
        {
            return ViewsSetHelper.CreateAllOrDisposeAsync(() => CreateViewAsync<TView>(path, token), count, token);
        }

        private Task<IOperationResult<TView>> CreateViewAsync<TView>(string path, CancellationToken token) where TView : IContentView
        {
            return _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token).AsInterfaceAsync<TView>();
        }

        /// <summary>
        /// Returns the reward total capped by the config maximum for that kind. For example, 250
        /// coins with a maximum of 20 give 20 views, and 7 give 7.
        /// </summary>
        private static int GetRewardsCount(LevelUpPopupReward reward, LevelUpPopupModel model, LevelUpPopupConfig config)
        {
            // A missing key yields the default pair and so 0. The long total is cast to int before
            // the comparison.
            var value = (int)model.PopupRewards.FirstOrDefault(kvp => kvp.Key == reward).Value;
            var max = config.GetCount(reward);
            return value > max
                ? max
                : value;
        }
    }
}
