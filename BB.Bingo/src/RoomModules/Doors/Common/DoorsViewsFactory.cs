/*
 * Creates the Doors views by pairing each one with its path from the Doors path resolver. Every
 * method hands the resolved path and the caller's cancellation token to a loader and returns its
 * task without awaiting it. The summary, reward-container and progress-bar views go through the
 * resource command with default download settings. The buy-card badge goes through the
 * purchase-bundles indicator factory.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Doors.PreRoundProgressBar;
using BB.Bingo.RoomModules.Doors.RoundProgressBar;
using BB.Bingo.RoomModules.Doors.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Doors.Common
{
    internal class DoorsViewsFactory : IDoorsViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPurchaseBundlesIndicatorViewFactory _purchaseBundlesIndicatorViewFactory;

        private readonly IDoorsPathResolver _pathResolver;

        public DoorsViewsFactory(ICreateResourceCommand createResourceCommand,
            IPurchaseBundlesIndicatorViewFactory purchaseBundlesIndicatorViewFactory, IDoorsPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _purchaseBundlesIndicatorViewFactory = purchaseBundlesIndicatorViewFactory;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// The badge is built from two scenes, the holder and the indicator placed in it, and is
        /// typed as an animated buy-card indicator.
        /// </summary>
        public Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(
            CancellationToken stopToken)
        {
            return _purchaseBundlesIndicatorViewFactory.CreateAsync<IBuyCardAnimatedIndicatorView>(
                _pathResolver.ResolveBuyCardIndicatorHolderPath(),
                _pathResolver.ResolveBuyCardIndicatorPath(),
                stopToken);
        }

        /// <summary>
        /// Loads the item summary from the main bundle.
        /// </summary>
        public Task<OperationResult<IDoorsSummaryProgressView>> CreateSummaryProgressViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IDoorsSummaryProgressView>(
                _pathResolver.ResolveSummaryProgressViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Loads the file of the same name from the mini-game bundle, which gives the win summary.
        /// </summary>
        public Task<OperationResult<IDoorsSummaryWinView>> CreateSummaryWinViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IDoorsSummaryWinView>(
                _pathResolver.ResolveSummaryWinViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Loads the external rewards container scene from the mini-game bundle.
        /// </summary>
        public Task<OperationResult<IRewardContainerStateView>> CreateRewardContainerStateViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IRewardContainerStateView>(
                _pathResolver.ResolveRewardContainerStateViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Generic so the caller picks the concrete view type; the constraint only requires the
        /// pre-round progress-bar interface. The scene comes from the pre-round bundle.
        /// </summary>
        public Task<OperationResult<TView>> CreatePreRoundProgressBarViewAsync<TView>(
            CancellationToken stopToken) where TView : IDoorsPreRoundProgressBarView
        {
            return _createResourceCommand.ExecuteAsync<TView>(
                _pathResolver.ResolvePreRoundProgressBarPath(),
                DownloadSettings.Default,
                stopToken);
        }

        /// <summary>
        /// Same pattern as the pre-round bar, but the scene comes from the main bundle's round
        /// progress object.
        /// </summary>
        public Task<OperationResult<TView>> CreateRoundProgressBarViewAsync<TView>(
            CancellationToken stopToken) where TView : IDoorsRoundProgressBarView
        {
            return _createResourceCommand.ExecuteAsync<TView>(
                _pathResolver.ResolveRoundProgressBarPath(),
                DownloadSettings.Default,
                stopToken);
        }
    }
}
