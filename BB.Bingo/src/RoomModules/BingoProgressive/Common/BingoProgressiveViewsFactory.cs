/*
 * Builds the bingo progressive's content views. Each public method asks the path resolver for one
 * view's asset path and passes it to CreateAsync, which runs the create-resource command with the
 * default download settings and the caller's token. Two methods also set up the view after
 * loading: the bingo animation gets its promo state, and the summary milestone item gets its type
 * and opened flag. Those setters run only when the result completed, so a cancelled or failed
 * result is returned untouched.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget;
using BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views;
using BB.Bingo.RoomModules.BingoProgressive.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    /// <summary>
    /// Creates the progressive's views from the skin's downloaded resources, at the paths the path
    /// resolver gives; the bingo animation and the summary milestone item are set up as asked.
    /// </summary>
    internal class BingoProgressiveViewsFactory : IBingoProgressiveViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBingoProgressivePathResolver _pathResolver;

        public BingoProgressiveViewsFactory(ICreateResourceCommand createResourceCommand, IBingoProgressivePathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// The mode picks the asset path, while withPromo is applied to the loaded view instead;
        /// for example, mode 2 with withPromo true loads the mode-2 animation and then calls
        /// SetPromoState(true).
        /// </summary>
        public async Task<OperationResult<IBingoProgressiveBingoAnimationView>> CreateBingoAnimationViewAsync(int mode, bool withPromo, CancellationToken token)
        {
            var result = await CreateAsync<IBingoProgressiveBingoAnimationView>(_pathResolver.ResolveBingoAnimationView(mode), token);
            if (result.IsCompleted)
            {
                result.Result.SetPromoState(withPromo);
            }
            return result;
        }

        public Task<OperationResult<IBingoProgressiveRoundProgressBarView>> CreateRoundProgressBarViewAsync(CancellationToken token)
        {
            return CreateAsync<IBingoProgressiveRoundProgressBarView>(_pathResolver.ResolveRoundProgressBarViewPath(), token);
        }

        /// <summary>
        /// Unlike the bingo animation, the fly item passes its promo flag into the path, so each
        /// promo variant is its own asset.
        /// </summary>
        public Task<OperationResult<IModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int mode, bool withPromo, CancellationToken token)
        {
            return CreateAsync<IModFlyAnimView>(_pathResolver.ResolveFlyItemView(mode, withPromo), token);
        }

        public Task<OperationResult<IBingoProgressivePreRoundProgressWidgetView>> CreateProgressWidgetViewAsync(CancellationToken token)
        {
            return CreateAsync<IBingoProgressivePreRoundProgressWidgetView>(_pathResolver.ResolveBcsProgressWidgetPath(), token);
        }

        public Task<OperationResult<IBingoProgressivePreRoundUpgradeWidgetView>> CreatePreRoundUpgradeWidgetViewAsync(CancellationToken token)
        {
            return CreateAsync<IBingoProgressivePreRoundUpgradeWidgetView>(_pathResolver.ResolvePreRoundUpgradeWidgetPath(), token);
        }

        public Task<OperationResult<IBingoProgressiveSummaryView>> CreateBingoProgressiveSummaryViewAsync(CancellationToken token)
        {
            return CreateAsync<IBingoProgressiveSummaryView>(_pathResolver.ResolveSummaryView(), token);
        }

        public Task<OperationResult<IJackpotItemView>> CreateBingoProgressiveSummaryJackpotItemViewAsync(CancellationToken token)
        {
            return CreateAsync<IJackpotItemView>(_pathResolver.ResolveSummaryJackpotItemViewPath(), token);
        }

        /// <summary>
        /// All milestone items share one asset path; the type and opened flag are set on each
        /// loaded view, so one asset serves every milestone.
        /// </summary>
        public async Task<OperationResult<IMilestoneItemView>> CreateBingoProgressiveSummaryMilestoneItemViewAsync(int type, bool opened, CancellationToken token)
        {
            var result = await CreateAsync<IMilestoneItemView>(_pathResolver.ResolveSummaryMilestoneItemView(), token);
            if (result.IsCompleted)
            {
                result.Result.SetType(type, opened);
            }
            return result;
        }

        /// <summary>
        /// Every view type must be an IContentView, and this one place fixes the download settings
        /// for all of the factory's views.
        /// </summary>
        private Task<OperationResult<T>> CreateAsync<T>(string path, CancellationToken token) where T : IContentView
        {
            return _createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, token);
        }
    }
}
