/*
 * Drives the album crafting page: it builds the view and its sound set, loads crafting data from
 * the album API, and lets the player trade selected stickers for a magic wheel spin. OnStart
 * subscribes to view and countdown events and calls RefreshPageAsync, which fetches data under a
 * spinner, runs the page-ending checks in ProcessCraftingDataAsync, rebuilds the wheel child
 * controller and calls SetupPage to choose between an enabled start button and a next-spin
 * countdown. A start click either shows the almost-there popup or opens sticker selection and
 * passes the picked stickers to the wheel controller. The wheel answers with
 * MagicWheelSpinResultEvent, which HandleEvent routes to HandleMagicWheelSpinResult. _craftingData
 * is the state all these steps read, and only an accepted response replaces it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Events;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Crafting.Views;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;

namespace BB.Features.Albums.Common.Layout.Crafting.Controllers
{
    internal class AlbumCraftingPageController : AlbumPageControllerBase
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IAlbumApi _albumApi;
        private readonly IUiFactory _uiFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IUserAlbumAnalytics _albumAnalytics;
        /// <summary>
        /// Supplies the album id used for every path and request, and receives the crafting inflow
        /// of each accepted response.
        /// </summary>
        private readonly AlbumSession _albumSession;
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Created in OnInitialize and disposed in OnDispose, so event handlers may use it only
        /// between those calls.
        /// </summary>
        private IAlbumCraftingPageView _view;
        /// <summary>
        /// Ticks on the view's frame pulse. Updated rewrites the next-spin label, and Stopped
        /// re-enables start and reloads the page.
        /// </summary>
        private Countdown _nextSpinInCountdown;
        private IAlbumCraftingCommonSounds _commonSounds;

        /// <summary>
        /// Last response accepted by ProcessCraftingDataAsync; a response that ends the page is
        /// never stored here.
        /// </summary>
        private GetCraftingDataResponse _craftingData;

        /// <summary>
        /// Both child controllers are rebuilt on refresh, and RemoveAndAdd swaps the old instance
        /// for the new one before the field is updated.
        /// </summary>
        private MagicWheelController _magicWheelController;
        private SpecialEventBannerController _specialEventBannerController;

        public AlbumCraftingPageController(
            IOverlayFactory overlayFactory,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IAlbumApi albumApi,
            IShowPopupCommand showPopupCommand,
            IShowErrorPopupCommand showErrorPopupCommand,
            IUiFactory uiFactory,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IUserAlbumAnalytics albumAnalytics,
            AlbumSession albumSession,
            ICreateControllerCommand createControllerCommand)
        {
            _overlayFactory = overlayFactory;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _albumApi = albumApi;
            _showPopupCommand = showPopupCommand;
            _showErrorPopupCommand = showErrorPopupCommand;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _albumAnalytics = albumAnalytics;
            _albumSession = albumSession;
            _createControllerCommand = createControllerCommand;
            _uiFactory = uiFactory;
        }

        public override IAlbumPageView PageView => _view;

        protected override void OnInitialize()
        {
            // The countdown is created after the view because it needs the view's FramePulse.
            _view = _uiFactory.Create<IAlbumCraftingPageView>(_albumResourcesPathResolver.GetPageContentPath(_albumSession.AlbumId, AlbumPage.Crafting));
            _nextSpinInCountdown = new Countdown(_view.FramePulse);

            _commonSounds = _uiFactory.Create<IAlbumCraftingCommonSounds>(_albumResourcesPathResolver.GetAlbumCraftingCommonSounds(_albumSession.AlbumId));
            // The sounds are a child of the view and are handed to the sticker popup, so they must
            // be removed before the view is disposed.
            _view.AddChild(_commonSounds);
        }

        /// <summary>
        /// Handlers are attached before the first refresh so that a countdown started by SetupPage
        /// reaches the label. If this first load fails, the player goes back to the previous page
        /// instead of closing the album.
        /// </summary>
        protected override async void OnStart()
        {
            _view.CloseClicked += OnCloseClicked;
            _view.BackClicked += OnBackClicked;
            _view.StartClicked += OnStartClicked;
            _view.RulesClicked += OnRulesClicked;

            _nextSpinInCountdown.Updated += OnNextSpinInUpdated;
            _nextSpinInCountdown.Stopped += OnNextSpinInStopped;

            await RefreshPageAsync(RefreshErrorAction.GoToPreviousPage, StopToken);
        }

        /// <summary>
        /// Detaches exactly the handlers attached in OnStart, so a restart does not double them.
        /// </summary>
        protected override void OnStop()
        {
            _view.CloseClicked -= OnCloseClicked;
            _view.BackClicked -= OnBackClicked;
            _view.StartClicked -= OnStartClicked;
            _view.RulesClicked -= OnRulesClicked;

            _nextSpinInCountdown.Updated -= OnNextSpinInUpdated;
            _nextSpinInCountdown.Stopped -= OnNextSpinInStopped;
        }

        protected override void OnDispose()
        {
            // Removing with Destroy before disposing the view tears down the sound child that
            // OnInitialize added.
            _view.RemoveChild(_commonSounds, Monosyne.Components.ComponentRemoveMode.Destroy);

            _view.Dispose();
            _nextSpinInCountdown.Dispose();
        }

        /// <summary>
        /// Spin results are consumed here and reported as handled. Every other event goes to the
        /// base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case MagicWheelSpinResultEvent magicWheelSpinResultEvent:
                    HandleMagicWheelSpinResult(magicWheelSpinResultEvent);
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        private void OnCloseClicked()
        {
            Complete(CloseControllerResult.Default);
        }

        private void OnRulesClicked()
        {
            _albumAnalytics.ReportOpenPageClicked(AlbumPage.CraftingRules);
            Complete(GoToRulesControllerResult.GoToCraftingRules);
        }

        private void OnBackClicked()
        {
            _albumAnalytics.ReportBackClicked(AlbumPage.Crafting);
            Complete(GoToPreviousPageControllerResult.Default);
        }

        /// <summary>
        /// Example: with rarity_to_spin 10 and total_rarity 7, the popup shows 3 missing and no
        /// spin starts.
        /// </summary>
        private async void OnStartClicked()
        {
            if (_craftingData.total_rarity < _craftingData.rarity_to_spin)
            {
                int missingRarity = _craftingData.rarity_to_spin - _craftingData.total_rarity;

                await ShowYouAlmostTherePopupAsync(missingRarity, StopToken);

                return;
            }

            // The selection popup runs in a child view context that is disposed as soon as the
            // popup returns.
            OperationResult<IReadOnlyList<AlbumSticker>> selectStickersOperationResult;
            using (var viewContext = ViewContext.CreateChild())
            {
                var selectStickersPopupControllerParameters = new SelectStickersPopupController.Parameters(
                    _craftingData,
                    _commonSounds);
            
                selectStickersOperationResult = await _createControllerCommand.CreateAndAddControllerAsync<SelectStickersPopupController, SelectStickersPopupController.Parameters, IReadOnlyList<AlbumSticker>>(this, selectStickersPopupControllerParameters, viewContext: viewContext);
            }

            // A selection that does not complete leaves the page unchanged. Back navigation stays
            // disabled until the spin task returns.
            if (selectStickersOperationResult.IsCompleted)
            {
                DispatchBubblingEvent(ChangeBackButtonNavigationBehaviourEvent.Disabled);

                _view.HideStart();
                var wheelKey = _craftingData.wheel.key;
                var stickers = selectStickersOperationResult.Result;

                await ProcessMagicWheelSpinAsync(wheelKey, stickers);

                DispatchBubblingEvent(ChangeBackButtonNavigationBehaviourEvent.Enabled);
            }
        }

        private void OnNextSpinInUpdated(TimeSpan timeSpan)
        {
            // Formats the remaining time with TimeFormatter.ToShortCountdown on each countdown
            // tick.
            _view.NextSpinIn = TimeFormatter.ToShortCountdown(timeSpan, true);
        }

        /// <summary>
        /// When the wait ends, this calls DisableStart(false) and reloads, and a failed reload
        /// closes the album rather than going back.
        /// </summary>
        private async void OnNextSpinInStopped(TimeSpan timeSpan)
        {
            _view.DisableStart(false);
            await RefreshPageAsync(RefreshErrorAction.CloseAlbum, StopToken);
        }

        /// <summary>
        /// The view stays faded while the wheel handles the spin, and music is muted only for the
        /// length of that call. Unmute runs before the fade scope ends.
        /// </summary>
        private async Task ProcessMagicWheelSpinAsync(string key, IReadOnlyList<AlbumSticker> stickers)
        {
            using (_view.FadeOut())
            {
                DispatchBubblingEvent(AlbumMusicEvent.Mute);
                await _magicWheelController.DispatchAsyncEventAsync(new MagicWheelSpinEvent(key, stickers));
                DispatchBubblingEvent(AlbumMusicEvent.Unmute);
            }
        }

        /// <summary>
        /// An album data update is requested for every result, before any branch. Cancelled only
        /// re-applies the current data. For the other results, the data carried by the event passes
        /// through ProcessCraftingDataAsync first, and the method stops if that ends the page.
        /// </summary>
        private async void HandleMagicWheelSpinResult(MagicWheelSpinResultEvent e)
        {            
            DispatchBubblingEvent(RequestUpdateAlbumDataEvent.Default);

            if (e.SpinResult == MagicWheelSpinResult.Cancelled)
            {
                SetupPage();
                return;
            }

            var token = StopToken;

            if ((await ProcessCraftingDataAsync(e.CraftingData, token)).IsCancelled)
            {
                return;
            }

            if (e.SpinResult == MagicWheelSpinResult.MalformedData)
            {
                // Malformed wheel data shows an error popup and then closes the page.
                await _showErrorPopupCommand.ExecuteAsync(2102, ViewContext, token);
                Complete(CloseControllerResult.Default);
                return;
            }

            if (e.SpinResult == MagicWheelSpinResult.Completed)
            {
                // When another spin is already available, a full refresh rebuilds the wheel.
                // Otherwise SetupPage starts the countdown and only the banner is rebuilt.
                if (_craftingData.IsNextSpinAvailable())
                {
                    await RefreshPageAsync(RefreshErrorAction.CloseAlbum, token);
                    return;
                }

                SetupPage();
                await InitializeCraftingCampaignControllerAsync(_view.SpecialEventBanner, token);
            }
        }

        /// <summary>
        /// Chooses how HandleRefreshError completes the page when a refresh fails.
        /// </summary>
        internal enum RefreshErrorAction
        {
            CloseAlbum,
            GoToPreviousPage
        }

        private void HandleRefreshError(RefreshErrorAction refreshErrorAction)
        {
            // Every value other than GoToPreviousPage closes the controller.
            switch (refreshErrorAction)
            {
                case RefreshErrorAction.GoToPreviousPage:
                    Complete(GoToPreviousPageControllerResult.Default);
                    break;
                default:
                    Complete(CloseControllerResult.Default);
                    break;
            }
        }

        /// <summary>
        /// The spinner overlay covers the fetch, the data checks and the wheel rebuild. The banner
        /// and Appear run after it is removed.
        /// </summary>
        private async Task RefreshPageAsync(RefreshErrorAction refreshErrorAction, CancellationToken token)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SimpleSpinnerOverlay))
            {
                var getCraftingDataResult = await GetCraftingDataAsync(_albumSession.AlbumId, token).WithSafeCancellationAsync(token);
                // A fetch that reports cancelled completes the page according to
                // refreshErrorAction.
                if (getCraftingDataResult.IsCancelled)
                {
                    HandleRefreshError(refreshErrorAction);
                    return;
                }

                // No completion is needed here, because a cancel means either
                // HandleCraftingDataActionsAsync already completed the page or the token was
                // cancelled.
                if ((await ProcessCraftingDataAsync(getCraftingDataResult.Result, token)).IsCancelled)
                {
                    return;
                }

                // A failed wheel rebuild shows an error popup before leaving through
                // refreshErrorAction.
                if ((await InitializeMagicWheelControllerAsync(_view.MagicWheel, _craftingData, token)).IsCancelled)
                {
                    await _showErrorPopupCommand.ExecuteAsync(2102, ViewContext, token);
                    HandleRefreshError(refreshErrorAction);
                    return;
                }

                SetupPage();
            }

            await InitializeCraftingCampaignControllerAsync(_view.SpecialEventBanner, token);
            _view.Appear();
        }

        private async Task<IOperationResult> ProcessCraftingDataAsync(GetCraftingDataResponse response, CancellationToken token)
        {
            // The action checks run before the response is stored, and a cancellation requested
            // during them also rejects the response.
            if (await HandleCraftingDataActionsAsync(response) || token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            _craftingData = response;
            _albumSession.CraftingInflow = response.crafting;

            return OperationResult.Completed;
        }

        private async Task<IOperationResult> InitializeMagicWheelControllerAsync(IMagicWheelView view, GetCraftingDataResponse craftingData, CancellationToken token)
        {
            // The wheel is built from the rewards of the data passed in.
            var magicWheelControllerParameters = new MagicWheelController.Parameters(view, craftingData.wheel.rewards);
            // The linked token cancels creation when the page stops or when the caller's token is
            // cancelled.
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token))
            {
                var result = await _createControllerCommand.CreateControllerAsync<MagicWheelController, MagicWheelController.Parameters>(magicWheelControllerParameters, viewContext: ViewContext, cancellationToken: linkedTokenSource.Token);
                if (result.IsCompleted)
                {
                    var controller = result.Result;

                    RemoveAndAdd(_magicWheelController, controller);
                    _magicWheelController = controller;

                    return OperationResult.Completed;
                }

                // On failure the previous wheel controller stays in place.
                return OperationResult.Cancelled;
            }
        }

        /// <summary>
        /// This uses the same pattern as the wheel, but a failed creation is ignored and any
        /// previous banner controller is kept.
        /// </summary>
        private async Task InitializeCraftingCampaignControllerAsync(ISpecialEventBannerView view, CancellationToken token)
        {
            var specialEventBannerControllerParameters = new SpecialEventBannerController.Parameters(view, _craftingData.crafting);
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token))
            {
                var result = await _createControllerCommand.CreateControllerAsync<SpecialEventBannerController, SpecialEventBannerController.Parameters>(specialEventBannerControllerParameters, viewContext: ViewContext, cancellationToken: linkedTokenSource.Token);
                if (result.IsCompleted)
                {
                    var controller = result.Result;

                    RemoveAndAdd(_specialEventBannerController, controller);
                    _specialEventBannerController = controller;
                }
            }
        }

        /// <summary>
        /// Shows maintenance/disabled popups, if it should be shown, and requests leaving albums, if necessary.
        /// </summary>
        /// <returns>True, if some action needs to be done</returns>
        private async Task<bool> HandleCraftingDataActionsAsync(GetCraftingDataResponse craftingData)
        {
            // Maintenance is checked first and skips the other checks. The disabled trigger runs
            // only when ShouldShowFeature is true. Its result acts only after the redirect and
            // close checks have both passed, and it sends the player back to the previous page.
            if (craftingData.IsMaintenance())
            {
                await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.AlbumIsUnderMaintenance, this);
                Complete(CloseControllerResult.Default);
                return true;
            }

            var isDisabled = false;
            if (craftingData.ShouldShowFeature())
            {
                isDisabled = await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.AlbumCraftingIsDisabled, this);
            }

            if (craftingData.ShouldRedirectToMainPage())
            {
                Complete(GoToMainPageControllerResult.Default);
                return true;
            }

            if (craftingData.ShouldCloseAlbum())
            {
                Complete(CloseControllerResult.Default);
                return true;
            }

            if (isDisabled)
            {
                Complete(GoToPreviousPageControllerResult.Default);
                return true;
            }

            return false;
        }

        private async Task ShowYouAlmostTherePopupAsync(int missingRarity, CancellationToken token)
        {
            // An invisible overlay is held while the popup is created on a background thread and
            // shown. If creation does not complete, nothing is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var popupOperationResult = await AsyncOps.TryOnBackgroundThread(() => _uiFactory.Create<IYouAlmostTherePopup>(_albumResourcesPathResolver.GetYouAlmostTherePopupPath(_albumSession.AlbumId)), token);
                if (popupOperationResult.IsCompleted)
                {
                    // The popup and its child view context are both disposed once the popup
                    // closes. The popup is shown with DefaultNoTapOutside.
                    using (var popup = popupOperationResult.Result)
                    using (var viewContext = ViewContext.CreateChild())
                    {
                        popup.MissingRarity = missingRarity;
                        await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, ShowingBehaviors.DefaultNoTapOutside);
                    }
                }
            }
        }

        private void SetupPage()
        {
            // When the data gives a next-spin date, start is disabled and the countdown runs to
            // that date. Otherwise the countdown stops and start is enabled.
            if (_craftingData.TryGetNextSpinInDate(out DateTime nextSpinInDate))
            {
                _view.DisableStart(true);
                _nextSpinInCountdown.Start(nextSpinInDate);
            }
            else
            {
                _nextSpinInCountdown.Stop();
                _view.EnableStart();
            }
        }

        private async Task<OperationResult<GetCraftingDataResponse>> GetCraftingDataAsync(int albumId, CancellationToken token)
        {
            // The execution strategy shows a connection-lost popup or the album error popup before
            // the request result comes back.
            var getAlbumOperationResult = await _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(ViewContext, token)
                .ShowErrorPopupIfRecoverableException(Errors.AlbumGetDataError, ViewContext, token)
                .Build<GetCraftingDataResponse>()
                .ExecuteAsync(() => _albumApi.GetCraftingDataAsync(albumId), token);

            if (getAlbumOperationResult.IsCompleted)
            {
                return new OperationResult<GetCraftingDataResponse>(getAlbumOperationResult.Result);
            }

            // A result that did not complete becomes an empty OperationResult with no data.
            return new OperationResult<GetCraftingDataResponse>();
        }
    }
}
