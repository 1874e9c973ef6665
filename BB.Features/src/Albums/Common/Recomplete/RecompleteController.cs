/*
 * Runs the album recomplete dialog from the first prompt to the reward. It shows an info popup and
 * waits for it to close; that popup's button opens a confirm popup. A Yes there sends the request,
 * stores the response and closes both popups with a result that the waiting start code reads.
 * Success leads either to closing the album under maintenance or to applying data and showing
 * rewards, the progress reset and the new round before completing; any other exit cancels.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Recomplete.Views;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UI;
using ShowingBehavior = BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.Albums.Common.Recomplete
{
    internal class RecompleteController : ControllerWithResultBase<RecompleteResult>
    {
        #region Fields

        private readonly AlbumSession _albumSession;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IAlbumApi _albumApi;
        private readonly IUserDataFacade _dataFacade;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IUserAlbumAnalytics _albumAnalytics;
        private readonly Parameters _parameters;
        /// <summary>
        /// Child of the controller's view context, created in OnInitialize, that hosts the confirm
        /// popup, the request spinner and the request's error popups.
        /// </summary>
        private IViewContext _confirmViewContext;
        private IInfoPopup _infoPopup;
        private IConfirmPopup _confirmPopup;
        /// <summary>
        /// Set by OnYesClicked only after a successful request, and read by ProcessResponseAsync
        /// once the info popup reports ForceClosedAfterRecomplete.
        /// </summary>
        private RecompleteResponse _response;

        #endregion

        #region Constructors

        public RecompleteController(
            AlbumSession albumSession,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IUiFactory uiFactory,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IAlbumApi albumApi,
            IUserDataFacade dataFacade,
            IRewardsHandler rewardsHandler,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IUserAlbumAnalytics albumAnalytics,
            Parameters parameters)
        {
            _albumSession = albumSession;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _uiFactory = uiFactory;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _albumApi = albumApi;
            _dataFacade = dataFacade;
            _rewardsHandler = rewardsHandler;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _albumAnalytics = albumAnalytics;
            _parameters = parameters;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Caller-supplied inputs: the credit amount shown on the info popup and the function that
        /// resets album progress after the reward.
        /// </summary>
        public class Parameters
        {
            public readonly Func<Task> ResetFunc;
            public readonly int Credits;

            public Parameters(Func<Task> resetFunc, int credits)
            {
                ResetFunc = resetFunc;
                Credits = credits;
            }
        }

        #endregion

        #region Overrides

        protected override void OnInitialize()
        {
            // Both popups are created once here and reused; OnDispose disposes them and this
            // context.
            _confirmViewContext = ViewContext.CreateChild();

            var recompleteInfoPath = _albumResourcesPathResolver.GetRecompleteInfoPopupPath(_albumSession.AlbumId);
            _infoPopup = _uiFactory.Create<IInfoPopup>(recompleteInfoPath, true).WithCredits(_parameters.Credits);

            var recompleteConfirmPath = _albumResourcesPathResolver.GetRecompleteConfirmPopupPath(_albumSession.AlbumId);
            _confirmPopup = _uiFactory.Create<IConfirmPopup>(recompleteConfirmPath, true);
        }

        protected override async void OnStart()
        {
            // Handlers are attached before the info popup is shown, so its buttons work as soon as
            // it appears; OnStop detaches them in reverse order.
            _infoPopup.LetsDoItClicked += OnLetsDoItClicked;
            _confirmPopup.YesClicked += OnYesClicked;
            _confirmPopup.NoClicked += OnNoClicked;

            _albumAnalytics.ReportRecompleteInfoPopupImpression();

            // This await ends only when the info popup closes. The Yes and No handlers close it
            // through ClosePopupsWithSuccessResult or ClosePopupsWithCanceledResult, and its close
            // and back buttons close it with BackClicked.
            var result = await _showPopupCommand.ShowPopupAsync<InfoPopupResult>(_infoPopup, ViewContext, StopToken,
                showingBehavior: ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);

            // An incomplete show result cancels the controller without reading Result.
            if (!result.IsCompleted)
            {
                Cancel();
                return;
            }

            switch (result.Result)
            {
                // Only this case uses _response, which OnYesClicked has already set before closing
                // the popup.
                case InfoPopupResult.ForceClosedAfterRecomplete:
                    await ProcessResponseAsync();
                    break;
                case InfoPopupResult.BackClicked:
                    _albumAnalytics.ReportRecompleteInfoPopupCloseClicked();
                    Cancel();
                    break;
                case InfoPopupResult.ForceClosed:
                default:
                    Cancel();
                    break;
            }
        }

        protected override void OnStop()
        {
            _confirmPopup.NoClicked -= OnNoClicked;
            _confirmPopup.YesClicked -= OnYesClicked;
            _infoPopup.LetsDoItClicked -= OnLetsDoItClicked;
        }

        protected override void OnDispose()
        {
            _confirmPopup.Dispose();
            _infoPopup.Dispose();
            _confirmViewContext.Dispose();
        }

        #endregion

        #region Private Area

        /// <summary>
        /// Opens the confirm popup in its own child context; its close result is ignored, since Yes
        /// and No act through their events.
        /// </summary>
        private async void OnLetsDoItClicked()
        {
            _albumAnalytics.ReportRecompleteInfoPopupLetsDoClicked();

            _albumAnalytics.ReportRecompleteConfirmPopupImpression();
            await _showPopupCommand.ShowPopupAsync<Unit>(_confirmPopup, _confirmViewContext, StopToken,
                showingBehavior: ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);
        }

        private async void OnYesClicked()
        {
            _albumAnalytics.ReportRecompleteConfirmPopupYesClicked();

            // Disposed when the handler returns, after the popups have already been closed.
            using var confirmChildViewContext = _confirmViewContext.CreateChild();
            // Lost connection and recoverable errors are reported through popups in the child
            // context, with Errors.AlbumRecompleteError used for the latter.
            var networkStrategy = _executionStrategyBuilderFactory
                .Invoke()
                .ShowConnectionLostPopupIfNoInternet(confirmChildViewContext, StopToken)
                .ShowErrorPopupIfRecoverableException(Errors.AlbumRecompleteError, confirmChildViewContext,
                    cancellationToken: StopToken)
                .Build<RecompleteResponse>();

            OperationResult<RecompleteResponse> result;
            // The spinner overlay stays on the confirm context only while the request runs.
            using (_overlayFactory.Show(_confirmViewContext, OverlaySettings.SpinnerOverlay))
            {
                result = await networkStrategy.ExecuteAsync(() => _albumApi.RecompleteAsync(_albumSession.AlbumId),
                    StopToken);
            }

            // _response must be stored before closing, because closing the info popup resumes
            // OnStart, which reads it.
            if (result.IsCompleted)
            {
                _response = result.Result;
                ClosePopupsWithSuccessResult();
            }
            else
            {
                // Any outcome that is not completed closes both popups, so OnStart sees
                // ForceClosed and cancels.
                ClosePopupsWithCanceledResult();
            }
        }

        private void OnNoClicked()
        {
            _albumAnalytics.ReportRecompleteConfirmPopupNoClicked();
            ClosePopupsWithCanceledResult();
        }

        private async Task ProcessResponseAsync()
        {
            // Under maintenance no data is applied: the maintenance trigger runs and the album is
            // closed.
            if (_response.is_maintenance)
            {
                await _featuredTriggeringSystem.TriggerAsync(
                    PredefinedTriggeringParams.AlbumIsUnderMaintenance, this);
                Complete(RecompleteResult.CloseAlbum);
            }
            else
            {
                _dataFacade.Update(_response.album_data);

                var rewards = _response.rewards;
                // All reward ids go to the rewards handler, but only the credits reward for the
                // AlbumRecomplete event supplies the popup amount and the round; First throws if
                // the response lacks it.
                var rewardIds = rewards.Select(r => r.Id).ToArray();
                var creditReward = rewards.First(r =>
                    r.type_id == RewardType.Credits && r.event_id == RewardEvent.AlbumRecomplete);

                // Steps are queued in this order: reward popup, reward handling, progress reset,
                // round popup. The round comes from that credit reward's recompletion options,
                // which must be present.
                await new Flow(StopToken, "recompleteRewardsFlow")
                    .WithTask(() => ShowRewardPopupAsync(creditReward.amount))
                    .WithTask(() => _rewardsHandler.HandleAsync(this, rewardIds))
                    .WithTask(ResetProgressAsync)
                    .WithTask(() => ShowRoundPopupAsync(creditReward.options!.recompletion!.round))
                    .Run();

                Complete(RecompleteResult.Success);
            }
        }

        private Task ShowRewardPopupAsync(long credits)
        {
            var path = _albumResourcesPathResolver.GetRecompleteRewardPopupPath(_albumSession.AlbumId);
            var behavior = ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside;
            // Clears the BeforeShow flag from both option sets and keeps the other flags of the
            // default behavior.
            behavior.ShowOptions &= ~ShowingBehavior.ShowingBehaviorOptions.BeforeShow;
            behavior.HideOptions &= ~ShowingBehavior.ShowingBehaviorOptions.BeforeShow;
            return _showPopupCommand.CreateAndShowPopupAsync<IRewardPopup, Unit>(path, ViewContext, StopToken,
                p => p.SetCredits(credits), behavior);
        }

        private async Task ResetProgressAsync()
        {
            // Keeps an invisible overlay up while the caller's reset function runs; the using
            // block removes it even if the function throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _parameters.ResetFunc();
            }
        }

        /// <summary>
        /// The popup closes itself after its start animation, which ShowInfo triggers from the
        /// configure callback.
        /// </summary>
        private Task ShowRoundPopupAsync(int round)
        {
            var path = _albumResourcesPathResolver.GetRecompleteRoundPopupPath(_albumSession.AlbumId);
            return _showPopupCommand.CreateAndShowPopupAsync<IRoundPopup, Unit>(path, ViewContext, StopToken,
                p => p.WithRound(round).ShowInfo(), ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);
        }

        /// <summary>
        /// The confirm popup closes first; then the info popup's ForceClosedAfterRecomplete result
        /// lets OnStart go on to process the response.
        /// </summary>
        private void ClosePopupsWithSuccessResult()
        {
            _confirmPopup.DoClose(Unit.Nothing);
            _infoPopup.DoClose(InfoPopupResult.ForceClosedAfterRecomplete);
        }

        /// <summary>
        /// Cancels the confirm popup and closes the info popup with ForceClosed, which OnStart
        /// turns into Cancel.
        /// </summary>
        private void ClosePopupsWithCanceledResult()
        {
            _confirmPopup.Cancel();
            _infoPopup.DoClose(InfoPopupResult.ForceClosed);
        }

        #endregion
    }
}
