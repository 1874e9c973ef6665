/*
 * Runs the pick-pack minigame popup. OnStart loads assets, putting up a spinner if they are
 * missing, and loads the theme config into the shared data context. It then creates the minigame
 * view, shows it as a popup and completes once that call returns. Interaction handlers and music
 * playback are attached when the view raises Shown and released when it raises Hidden or the
 * controller stops. On show, a Flow triggers featured content, pushes points and the highest
 * available pack to the event dispatcher, may play the tutorial and open the album, then starts
 * any pending duplicates purchase. The data context is read and changed throughout: balance,
 * album-viewed state and config.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Animators;
using BB.Features.PickPack.Communication.Analytics;
using BB.Features.PickPack.Communication.Api;
using BB.Features.PickPack.Communication.Dtos.Impressions;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Factories;
using BB.Features.PickPack.PurchaseFlow;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Popups;
using BB.Features.Resources.Remote.Models;
using BB.Features.SaveUpGame.Common;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using static BB.Features.PickPack.Communication.Dtos.Impressions.PickPackImpressions;

namespace BB.Features.PickPack.Controllers
{
    internal class PickPackMinigameController : ControllerWithResultBase
    {
        /// <summary>
        /// The delegate is invoked each time a behavior is needed, rather than holding one factory
        /// result.
        /// </summary>
        private readonly Func<PickPackShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IPickPackEventDispatcher               _eventDispatcher;
        private readonly IOpenStoreCommand                      _openStoreCommand;
        private readonly IFeaturedTriggeringSystem              _featuredTriggeringSystem;
        private readonly IPickPackCommunicationService          _communicationService;
        private readonly IPickPackViewsFactory                  _viewsFactory;
        private readonly IPickPackPurchasePackFlowProcessor     _purchasePackFlowProcessor;
        private readonly IAlbumAnimator                         _albumAnimator;
        private readonly IOverlayFactory                        _overlayFactory;
        private readonly IPickPackAssetsLoader                  _assetsLoader;
        private readonly IPickPackMinigameViewFactory           _minigameViewFactory;
        private readonly IPickPackPathResolver                  _pathResolver;
        private readonly IShowPopupCommand                      _showPopupCommand;
        private readonly IPickPackDataContext                   _dataContext;
        private readonly IMusicCoordinator                      _musicCoordinator;
        private readonly PickAPackAnalytics                     _pickAPackAnalytics;
        /// <summary>
        /// Set in OnMinigameShown and cleared in OnMinigameHidden, so the null check there
        /// unregisters the playback only once.
        /// </summary>
        private IMusicPlaybackRegistration                      _musicPlaybackRegistration;
        /// <summary>
        /// Null until OnStart creates the view, which is why OnStop checks it before detaching and
        /// disposing.
        /// </summary>
        private IMinigameView                                   _minigameView;

        public PickPackMinigameController(Func<PickPackShowingBehaviorFactory> showingBehaviorFactory,
            IPickPackEventDispatcher eventDispatcher,
            IOpenStoreCommand openStoreCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IPickPackCommunicationService communicationService,
            IPickPackViewsFactory viewsFactory,
            IPickPackDataContext dataContext,
            IPickPackPathResolver pathResolver,
            IShowPopupCommand showPopupCommand,
            IPickPackMinigameViewFactory minigameViewFactory,
            IPickPackPurchasePackFlowProcessor flowProcessor,
            IAlbumAnimator albumAnimator,
            IOverlayFactory overlayFactory,
            IPickPackAssetsLoader assetsLoader,
            IMusicCoordinator musicCoordinator,
            PickAPackAnalytics pickAPackAnalytics)
        {
            _showingBehaviorFactory    = showingBehaviorFactory;
            _eventDispatcher           = eventDispatcher;
            _openStoreCommand          = openStoreCommand;
            _featuredTriggeringSystem  = featuredTriggeringSystem;
            _communicationService      = communicationService;
            _viewsFactory              = viewsFactory;
            _dataContext               = dataContext;
            _pathResolver              = pathResolver;
            _showPopupCommand          = showPopupCommand;
            _minigameViewFactory       = minigameViewFactory;
            _purchasePackFlowProcessor = flowProcessor;
            _albumAnimator             = albumAnimator;
            _overlayFactory            = overlayFactory;
            _assetsLoader              = assetsLoader;
            _musicCoordinator          = musicCoordinator;
            _pickAPackAnalytics        = pickAPackAnalytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        /// <summary>
        /// Each exit ends the controller. A failed or cancelled asset load completes with
        /// Unit.Nothing, while a dead controller or a cancelled view creation after that point
        /// cancels instead.
        /// </summary>
        protected override async void OnStart()
        {
            // IsControllerDead is checked after the await because the controller may have been
            // stopped while assets were loading.
            if (!await TryLoadAssetsAsync() || IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            // Optional downloads are only scheduled, not awaited, and are tied to StopToken.
            _assetsLoader.ScheduleOptionalResourcesDownload(StopToken);

            // Config has to be in the data context before OnPackInfoButtonClicked reads
            // InfoTooltipDuration from it.
            _dataContext.Config = await _viewsFactory.LoadConfigAsync(_dataContext.ThemeName, StopToken);
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            var createViewResult = await _minigameViewFactory.CreateAsync(StopToken);

            if (createViewResult.IsCancelled)
            {
                Cancel();
                return;
            }

            _minigameView = createViewResult.Result;

            // The view was created during the await, so it is disposed here if the controller died
            // in the meantime.
            if (IsControllerDead)
            {
                _minigameView.Dispose();
                Cancel();
                return;
            }

            // Subscribing before the popup is shown lets the first Shown event attach the
            // interaction handlers.
            _minigameView.Shown  += OnMinigameShown;
            _minigameView.Hidden += OnMinigameHidden;

            // The controller completes only after this call returns.
            await _showPopupCommand.ShowPopupAsync(_minigameView, ViewContext,
                StopToken, _showingBehaviorFactory.Invoke().Create());

            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Shown and Hidden are detached first, then OnMinigameHidden is run directly, so handlers
        /// and music are released even if Hidden never fired.
        /// </summary>
        protected override void OnStop()
        {
            if (_minigameView != null)
            {
                _minigameView.Shown  -= OnMinigameShown;
                _minigameView.Hidden -= OnMinigameHidden;
                OnMinigameHidden();
                _minigameView.Dispose();
            }
        }

        protected override void OnDispose() { }

        #region Popup events subscription

        /// <summary>
        /// Async void handler that attaches every interaction handler and registers the view's
        /// sound player with the music coordinator. It then reports the open to analytics and runs
        /// the show flow.
        /// </summary>
        private async void OnMinigameShown()
        {
            _eventDispatcher.BalanceAdded          += OnBalanceAdded;
            _minigameView.Balance.Clicked          += OnBalanceClicked;
            _minigameView.PackPurchaseRequested    += OnPackPurchaseRequested;
            _minigameView.RulesPageButtonClicked   += OnRulesPageButtonClicked;
            _minigameView.StageIndicators.Values.ForEach(x => x.OpenAlbumButtonClicked += OnOpenAlbumButtonClicked);
            _minigameView.PackInfoButtonClicked    += OnPackInfoButtonClicked;

            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(_minigameView.SoundPlayer);

            // OpenSource is null when SaveUpData is not PickPackSaveUpData, and then the album
            // step below is skipped.
            var pickPackSaveUpData = _dataContext.SaveUpData as PickPackSaveUpData;
            var openSource = pickPackSaveUpData?.OpenSource;

            _pickAPackAnalytics.ReportOpenGame(_dataContext.Source);

            // Steps run in order. The tutorial runs only when ShowInitialPopups is set, and the
            // album opens on the first stage only for the Album open source; in that case Stages
            // must be non-empty or First throws.
            await new Flow(StopToken, "Show minigame")
                .WithTask(() => ViewContext.ExecuteInChildAsync(c => _featuredTriggeringSystem.TriggerAsync(_dataContext.Features, this, c)))
                .WithVoid(() => _eventDispatcher.UpdatePoints(_dataContext.Id, _dataContext.Balance))
                .WithVoid(() => _eventDispatcher.UpdateMaxAvailableItem(_dataContext.Id, _dataContext.MaxAvailablePackId))
                .WithTask(ShowTutorialAsync, _dataContext.ShowInitialPopups, nameof(ShowTutorialAsync))
                .WithTask(() => OpenAlbumAsync(_dataContext.Stages.First().Id), () => openSource == PickPackOpenSource.Album)
                .WithVoid(StartDuplicateFlowOpening, nameof(StartDuplicateFlowOpening))
                .Run();
        }

        /// <summary>
        /// Also called from OnStop, so it can run twice; removing an unsubscribed handler from a
        /// standard C# event does nothing.
        /// </summary>
        private void OnMinigameHidden()
        {
            if (_musicPlaybackRegistration != null)
            {
                _musicCoordinator.Unregister(_musicPlaybackRegistration);
                _musicPlaybackRegistration = null;
            }

            _eventDispatcher.BalanceAdded          -= OnBalanceAdded;
            _minigameView.Balance.Clicked          -= OnBalanceClicked;
            _minigameView.PackPurchaseRequested    -= OnPackPurchaseRequested;
            _minigameView.StageIndicators.Values.ForEach(x => x.OpenAlbumButtonClicked  -= OnOpenAlbumButtonClicked);
            _minigameView.RulesPageButtonClicked   -= OnRulesPageButtonClicked;
            _minigameView.PackInfoButtonClicked    -= OnPackInfoButtonClicked;
        }

        #endregion

        #region Minigame actions

        /// <summary>
        /// The child view context is disposed when the handler ends, so whatever the purchase shows
        /// is scoped to it.
        /// </summary>
        private async void OnBalanceClicked()
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                var communicationResult =
                    await _communicationService.BuyPointsAsync(_dataContext.Id, childViewContext, StopToken);

                if (communicationResult.IsCancelled)
                    return;

                // Falls back to FailedData when no Data came back, and features are triggered from
                // either set.
                var features = communicationResult.Result.HasData
                    ? communicationResult.Result.Data
                    : communicationResult.Result.FailedData;

                // With no features to trigger, the store opens on the Credits tab with the
                // balance-click source instead.
                if (features.IsNullOrEmpty())
                {
                    await _openStoreCommand.ExecuteAsync(this, StoreTab.Credits,
                        StoreOpeningContext.CreateWithoutContext(StoreSourceType.PickPackBalanceClicked), childViewContext);

                    return;
                }

                await _featuredTriggeringSystem.TriggerAsync(features, this, childViewContext);
            }
        }

        /// <summary>
        /// Pack buttons stay blocked for the whole open-and-close sequence. The impression is
        /// fire-and-forget and is sent only if the album still had new stickers when this method
        /// was called.
        /// </summary>
        private Task OpenAlbumAsync(int stage)
        {
            return new Flow(StopToken, "OnOpenAlbumButtonClicked")
                .WithVoid(() => _minigameView.Packs.Values.ForEach(p => p.BlockButtons()))
                .WithVoid(() => _communicationService.SendImpressionAsync(_dataContext.Id, PickPackImpressions.AlbumOpened).AvoidUnobserved(), _dataContext.AlbumContainsNewStickers)
                .WithTask(() => _albumAnimator.OpenAlbumAsync(_minigameView, stage, StopToken))
                .WithTask(CloseAlbumAsync)
                .WithVoid(() => _minigameView.Packs.Values.ForEach(p => p.UnblockButtons()))
                .Run();
        }

        /// <summary>
        /// The album is marked as viewed before the close animation, so the album and the stage
        /// indicators refresh from the updated stages.
        /// </summary>
        private Task CloseAlbumAsync()
        {
            if (_dataContext.AlbumContainsNewStickers)
            {
                _dataContext.MarkAlbumAsViewed();
                _minigameView.Album.UpdateData(_dataContext.Stages);
                _minigameView.UpdateStageIndicatorsStates(_dataContext.Stages);
            }

            return _albumAnimator.CloseAlbumAsync(_minigameView, StopToken);
        }

        private async void OnOpenAlbumButtonClicked(int stage)
        {
            await OpenAlbumAsync(stage);
        }

        /// <summary>
        /// Takes the first duplicates pack with at least one pack ready for purchase and starts its
        /// purchase as though the player had requested it. Other pack models are ignored.
        /// </summary>
        private void StartDuplicateFlowOpening()
        {
            var duplicatesPack = _dataContext.Packs
                .OfType<DuplicatesPackModel>()
                .FirstOrDefault(p => p.ReadyForPurchasePacks > 0);

            if (duplicatesPack != null)
            {
                OnPackPurchaseRequested(duplicatesPack.Id);
            }
        }

        private async void OnRulesPageButtonClicked()
        {
            await ShowRulesPageAsync(true);
        }

        /// <summary>
        /// Controls stay blocked while the purchase flow runs. If the controller died in the
        /// meantime they are not unblocked, since OnStop disposes the view.
        /// </summary>
        private async void OnPackPurchaseRequested(int packId)
        {
            _minigameView.BlockControls();

            await _purchasePackFlowProcessor.ProcessAsync(this, packId, _minigameView);

            if (IsControllerDead)
                return;

            _minigameView.UnblockControls();
        }

        private void OnPackInfoButtonClicked()
        {
            _minigameView.ShowInfoTooltip(_dataContext.Config.InfoTooltipDuration, StopToken);
        }

        /// <summary>
        /// Only purchase rewards change the balance. For example, a Purchase event of 500 on a
        /// balance of 1000 stores 1500 and shows it as a comma-separated string.
        /// </summary>
        private void OnBalanceAdded(RewardEvent rewardEvent, int amount)
        {
            if (rewardEvent != RewardEvent.Purchase)
                return;

            _dataContext.IncreaseBalance(amount);

            if (_minigameView != null)
            {
                _minigameView.Balance.SetBalance(_dataContext.Balance.ToCommaSeparatedString());
            }
        }

        #endregion

        #region Show Popup helpers

        /// <summary>
        /// The rules popup uses an invisible overlay, and the fade is added only when it is opened
        /// from the rules button, not during the tutorial.
        /// </summary>
        private Task ShowRulesPageAsync(bool withFade)
        {
            return ViewContext.ExecuteInChildAsync(childContext => _showPopupCommand.CreateAndShowPopupAsync<IRulesPopupView, Unit>(
                _pathResolver.ResolveRulesPopupViewPath(_dataContext.ThemeName), childContext,
                StopToken, overlaySettings: OverlaySettings.InvisibleOverlay,
                showingBehavior: GetPopupShowingBehavior(withFade)));
        }

        private Task ShowNarrativePopupAsync()
        {
            return ViewContext.ExecuteInChildAsync(childContext => _showPopupCommand.CreateAndShowPopupAsync<INarrativePopupView, Unit>(
                _pathResolver.ResolveNarrativePopupViewPath(_dataContext.ThemeName), childContext,
                StopToken, overlaySettings: OverlaySettings.InvisibleOverlay,
                showingBehavior: GetPopupShowingBehavior(false)));
        }

        /// <summary>
        /// One fade overlay covers both tutorial popups, narrative first and then rules, and is
        /// removed when the using block ends. The impression is sent after both popups are shown.
        /// </summary>
        private async Task ShowTutorialAsync()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.DefaultFadeOverlay))
            {
                await new Flow(StopToken, "ShowTutorialAsync")
                    .WithTask(ShowNarrativePopupAsync)
                    .WithTask(() => ShowRulesPageAsync(false))
                    .WithVoid(() => _communicationService.SendImpressionAsync(_dataContext.Id, InitialPopupsShown).AvoidUnobserved())
                    .Run();
            }
        }

        private IShowingBehavior GetPopupShowingBehavior(bool withFade)
        {
            if (!withFade)
                return _showingBehaviorFactory.Invoke().Create();

            return _showingBehaviorFactory.Invoke().WithFade().Create();
        }

        #endregion

        #region Pack Assets Loading

        /// <summary>
        /// Returns true at once when assets are already loaded. Otherwise it loads them under a
        /// spinner and returns false on failure or cancellation, which makes OnStart complete
        /// early.
        /// </summary>
        private async Task<bool> TryLoadAssetsAsync()
        {
            if (_assetsLoader.AreAssetsLoaded())
                return true;

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                try
                {
                    using (StopwatchHelper.Profile("Preload pick pack resources"))
                    {
                        var isLoaded = await _assetsLoader.LoadAssetsAsync(DownloadSettings.Default,
                            ViewContext,
                            StopToken);

                        if (!isLoaded)
                            return false;
                    }
                }

                catch (OperationCanceledException)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
