/*
 * Runs the joker reward flow as one controller. OnInitialize creates a popups container and three
 * view contexts over its nodes. OnStart then chains the steps in a Flow, in order: show the
 * container, fetch items, download extra resources, and show the instruction, selection and
 * exchange popups. The last step hands the rewards to the rewards handler. Several steps call
 * Complete early on cancellation or failure. The selected item lives in _selectedItem. The
 * exchange request runs alongside the exchange popup and passes its result through
 * _exchangeTaskSource.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Joker.Communication;
using BB.Features.Joker.Views;
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Items.Data;
using BB.Features.Joker.Views.Popups;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.Joker.Controllers
{
    internal class JokerController : ControllerWithResultBase
    {
        private readonly JokerControllerParams _parameters;

        private readonly IJokerSettings _settings;
        private readonly ErrorHandling.IErrorHandler _errorHandler;
        private readonly IJokerAnalytics _jokerAnalytics;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Commands.IShowPopupCommand _showPopupCommand;
        private readonly IJokerPathResolver _jokerPathResolver;
        private readonly Communication.IJokerGetDataCommand _jokerGetDataCommand;
        private readonly Views.Items.IJokerItemTitleProvider _itemTitleProvider;
        private readonly IJokerExchangeCommand _jokerExchangeCommand;
        private readonly Feed.IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly Views.Items.Data.IJokerPageItemViewModelFactory _itemViewModelFactory;
        private readonly Func<IJokerPopupsContainerView> _popupsContainerFactory;
        private readonly Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IJokerAdditionalResourcePathsProvider _additionalResourcePathsProvider;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly Func<Monosyne.Scene.V3.ContainerNode, string, IViewContext> _viewContextFactory;

        /// <summary>
        /// Items fetched from the server; ConfigureSelectionPopup filters them against the reward's
        /// allowed item ids.
        /// </summary>
        private JokerExchangeItemModel[] _itemsData;
        private IJokerSelectionPopup _selectionPopup;
        /// <summary>
        /// Kept so every item view model can be unsubscribed from selection events after the
        /// selection popup closes.
        /// </summary>
        private JokerItemsListViewModel _tableModel;

        private JokerExchangeResponseDto _exchangeResult;
        /// <summary>
        /// Currently chosen item or null; toggled by ItemViewModelOnSelectionRequested and read by
        /// CommitExchange and RunExchangePopup.
        /// </summary>
        private JokerItemViewModel _selectedItem;
        /// <summary>
        /// Created by CommitExchange and completed with the server result; RunExchangePopup awaits
        /// it before showing its controls.
        /// </summary>
        private TaskCompletionSource<IOperationResult> _exchangeTaskSource;

        private IJokerPopupsContainerView _popupsContainer;
        /// <summary>
        /// Primary holds the main popups, secondary holds the exchange popup, and the third shows
        /// error popups.
        /// </summary>
        private IViewContext _primaryViewContext;
        private IViewContext _secondaryViewContext;
        private IViewContext _errorHandlingViewContext;

        public JokerController(JokerControllerParams parameters, IJokerSettings settings, ErrorHandling.IErrorHandler errorHandler,
            IJokerAnalytics jokerAnalytics, IRewardsHandler rewardsHandler, IOverlayFactory overlayFactory,
            Commands.IShowPopupCommand showPopupCommand, IJokerPathResolver jokerPathResolver,
            Communication.IJokerGetDataCommand jokerGetDataCommand, Views.Items.IJokerItemTitleProvider itemTitleProvider,
            Communication.IJokerExchangeCommand jokerExchangeCommand, Feed.IFeedpostSharingCommand feedpostSharingCommand,
            Views.Items.Data.IJokerPageItemViewModelFactory itemViewModelFactory, Func<IJokerPopupsContainerView> popupsContainerFactory,
            Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand downloadRemoteResourceCommand, 
            Func<Monosyne.Scene.V3.ContainerNode, string, IViewContext> viewContextFactory, IJokerAdditionalResourcePathsProvider additionalResourcePathsProvider,
            AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _settings = settings;
            _errorHandler = errorHandler;
            _jokerAnalytics = jokerAnalytics;
            _rewardsHandler = rewardsHandler;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _jokerPathResolver = jokerPathResolver;
            _jokerGetDataCommand = jokerGetDataCommand;
            _itemTitleProvider = itemTitleProvider;
            _jokerExchangeCommand = jokerExchangeCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
            _itemViewModelFactory = itemViewModelFactory;
            _popupsContainerFactory = popupsContainerFactory;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _viewContextFactory = viewContextFactory;
            _additionalResourcePathsProvider = additionalResourcePathsProvider;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// Each context wraps one node of the popups container, and OnDispose releases all of them
        /// together with it.
        /// </summary>
        protected override void OnInitialize()
        {
            _jokerAnalytics.ReportJokerOpening();

            _popupsContainer = _popupsContainerFactory();

            _primaryViewContext = _viewContextFactory(_popupsContainer.PrimaryContainer, "JokerPrimary");
            _secondaryViewContext = _viewContextFactory(_popupsContainer.SecondaryContainer, "JokerSecondary");
            _errorHandlingViewContext = _viewContextFactory(_popupsContainer.ErrorHandlingContainer, "JokerErrorHandling");
        }

        /// <summary>
        /// Steps run in the listed order under StopToken; once the whole chain has run, the
        /// controller completes with an empty result.
        /// </summary>
        protected override async void OnStart()
        {
            await new Core.Utils.Flow(StopToken, "JokerMain")
                .WithVoid(ShowContainerPopup, "ShowContainerPopup")
                .WithTask(GetJokerDataAsync, "GetJokerDataAsync")
                .WithTask(DownloadAdditionalResourcesAsync, "DownloadAdditionalResourcesAsync")
                .WithTask(ShowInstructionPopupAsync, "ShowInstructionPopupAsync")
                .WithTask(ShowSelectionPopupAsync, "ShowSelectionPopupAsync")
                .WithVoid(CommitExchange, "CommitExchange") //this one runs in parallel with the showing of the exchange popup
                .WithTask(ShowExchangePopupAsync, "ShowExchangePopupAsync")
                .WithTask(HandleItemRewardsAsync, "HandleItemRewardsAsync")
                .Run();

            Complete(Monosyne.Unit.Nothing);
        }

        protected override void OnStop()
        {

        }

        protected override void OnDispose()
        {
            // The contexts are released before the container whose nodes they were built on.
            _primaryViewContext.DisposeIfNotNull();
            _secondaryViewContext.DisposeIfNotNull();
            _errorHandlingViewContext.DisposeIfNotNull();

            _popupsContainer.DisposeIfNotNull();
        }


        /// <summary>
        /// An async void method returns to its caller at its first await, so the flow moves on
        /// while this modal stays open for the later steps.
        /// </summary>
        private async void ShowContainerPopup()
        {
            var showingBehavior = UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside;
            // XOR toggles the HideOnComplete flag on the default behavior, so the outcome depends
            // on whether the default already has it set.
            showingBehavior.ShowOptions ^= UI.ShowingBehavior.ShowingBehaviorOptions.HideOnComplete;

            await ViewContext.ShowModalAsync(_popupsContainer, StopToken, showingBehavior);
        }

        private async Task GetJokerDataAsync()
        {
            // The spinner stays on the primary context while the request runs and is removed when
            // the using block is left, including on the early return.
            using (_overlayFactory.Show(_primaryViewContext, OverlaySettings.SpinnerOverlay))
            {
                var getResult = await _jokerGetDataCommand.ExecuteAsync(_parameters.FeatureId, _errorHandlingViewContext, StopToken);
                // On cancellation the controller completes with an empty result and _itemsData is
                // not set.
                if (getResult.IsCancelled)
                {
                    Complete(Monosyne.Unit.Nothing);
                    return;
                }

                _itemsData = getResult.Result;
            }
        }

        private async Task DownloadAdditionalResourcesAsync()
        {
            using (_overlayFactory.Show(_primaryViewContext, OverlaySettings.SpinnerOverlay))
            {
                // Materialized once so the same list is both logged and downloaded.
                var resourcePaths = _additionalResourcePathsProvider.GetResourcePaths().ToList();
                Log.Info("Additional resources required for Joker: \n" + String.Join("\n", resourcePaths));

                var tasks = resourcePaths
                    .Select(p => _downloadRemoteResourceCommand.DownloadAsync(p, Resources.Remote.Models.DownloadSettings.Default, StopToken))
                    .ToList();

                // All downloads run at once and are awaited together.
                await Task.WhenAll(tasks);

                // The results are checked only if the controller is still alive after the
                // downloads finish.
                if (IsControllerAlive)
                {
                    // The step fails only when every download returns false: results false, true,
                    // false count as success, but an empty path list makes Any false and shows the
                    // error popup.
                    var successful = tasks.Any(t => t.Result);
                    if (!successful)
                    {
                        const int remoteResourcesDownloadErrorCode = 100203;
                        await _errorHandler.HandleWithErrorPopupAsync(new ErrorHandling.ErrorReporter.ReportableError(remoteResourcesDownloadErrorCode, "Unable to download additional resources for Joker!"), _errorHandlingViewContext, StopToken);
                        Complete(Monosyne.Unit.Nothing);
                    }
                }
            }
        }

        private async Task ShowInstructionPopupAsync()
        {
            var showingBehavior = UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside;
            showingBehavior.FadeSettings = new UI.ShowingBehavior.Settings.FadeSettings(0.9f);

            var instructionPopupResult = await _showPopupCommand.CreateAndShowPopupAsync<IJokerInstructionPopup, bool>(
                _jokerPathResolver.GetInstructionPopupPath(), _primaryViewContext, StopToken, null, showingBehavior, OverlaySettings.SpinnerOverlay);

            // Both cancellation and a false result from the popup complete the controller with an
            // empty result.
            if (instructionPopupResult.IsCancelled || !instructionPopupResult.Result)
            {
                Complete(Monosyne.Unit.Nothing);
            }
        }

        private async Task ShowSelectionPopupAsync()
        {
            var showingBehavior = UI.ShowingBehavior.ShowingBehaviors.NoTapOutsideNoFade;
            // Same XOR toggle as above, here on DisposeOnComplete.
            showingBehavior.ShowOptions ^= UI.ShowingBehavior.ShowingBehaviorOptions.DisposeOnComplete;

            var selectionPopupResult = await _showPopupCommand.CreateAndShowPopupAsync<IJokerSelectionPopup, Monosyne.Unit>(
                _jokerPathResolver.GetSelectionPopupPath(), _primaryViewContext, StopToken, ConfigureSelectionPopup, showingBehavior, OverlaySettings.SpinnerOverlay);

            // Unsubscribes every item view model once the popup has closed, cancelled or not; the
            // null check covers a popup that never reached ConfigureSelectionPopup.
            _tableModel?.PageModels.ForEach(p => p.ItemModels.ForEach(m => m.SelectionRequested -= ItemViewModelOnSelectionRequested));

            if (selectionPopupResult.IsCancelled)
            {
                Complete(Monosyne.Unit.Nothing);
                return;
            }
            // Only the visual selection is cleared; _selectedItem keeps the item for
            // CommitExchange and RunExchangePopup.
            _selectedItem.IsSelected = false;
        }

        private void ConfigureSelectionPopup(IJokerSelectionPopup selectionPopup)
        {
            _selectionPopup = selectionPopup;

            // Only items whose id is in the reward's allowed item ids are offered.
            var itemsList = _itemsData.Where(i => _parameters.Reward.Options.ItemIds.Contains(i.ItemId)).ToArray();

            // Each item gets a view model subscribed to selection requests. The models are grouped
            // by SubsetIndex into one page per subset, in order of first appearance, sized by the
            // popup's rows and columns and labeled from the first item's SubsetLabel. For example,
            // subset indexes 0, 0, 1 give a page of two items and a page of one.
            JokerPageViewModel[] pageModels = itemsList
                .Select(i =>
                {
                    var itemViewModel = _itemViewModelFactory.Create(i);
                    itemViewModel.SelectionRequested += ItemViewModelOnSelectionRequested;
                    return itemViewModel;
                })
                .ToArray(itemsList.Length)
                .GroupBy(i => i.ItemInfo.SubsetIndex)
                .Select(g => new JokerPageViewModel(selectionPopup.ItemsPerColumn, selectionPopup.ItemsPerRow, g.Key, g.FirstOrDefault()?.ItemInfo?.SubsetLabel, g.ToArray()))
                .ToArray();

            _tableModel = new JokerItemsListViewModel(pageModels);

            selectionPopup.SetItems(_tableModel);
            
            //Play music on popup show
            _selectionPopup.ToggleMusic(_settings.PlayMusic);
        }

        /// <summary>
        /// Tapping the selected item again deselects it, and tapping another item moves the
        /// selection; the exchange button is enabled only while an item is selected.
        /// </summary>
        private void ItemViewModelOnSelectionRequested(Views.Items.Data.JokerItemViewModel item)
        {
            // The object cast makes this a reference comparison, taken before _selectedItem is
            // cleared below.
            var previouslySelectedItem = (object)_selectedItem == item;

            if (_selectedItem != null)
            {
                _selectedItem.IsSelected = false;
                _selectedItem = null;
            }

            if (!previouslySelectedItem)
            {
                _selectedItem = item;
                _selectedItem.IsSelected = true;
            }
            
            _selectionPopup.ToggleExchangeButton(_selectedItem?.IsSelected ?? false);
        }

        /// <summary>
        /// As async void under WithVoid, this returns at its first await, so ShowExchangePopupAsync
        /// starts while the request is still in flight.
        /// </summary>
        private async void CommitExchange()
        {
            // Created before the first await, so it already exists when RunExchangePopup reads it.
            _exchangeTaskSource = new TaskCompletionSource<IOperationResult>();

            var exchangeResult = await _jokerExchangeCommand.ExecuteAsync(_selectedItem.ItemInfo.ItemId, _parameters.Reward.Options.FeatureId,
                _parameters.Reward.Options.FeatureUniqueId, _errorHandlingViewContext, StopToken);
            
            if (exchangeResult.IsCancelled)
            {
                Complete(Monosyne.Unit.Nothing);
                return;
            }

            _exchangeResult = exchangeResult.Result;

            // Completing the source releases RunExchangePopup, which waits on it together with the
            // popup animation.
            _exchangeTaskSource.SetResult(exchangeResult);
        }

        private async Task ShowExchangePopupAsync()
        {
            var showingBehavior = UI.ShowingBehavior.ShowingBehaviors.NoTapOutsideNoFade;
            showingBehavior.ShowOptions ^= UI.ShowingBehavior.ShowingBehaviorOptions.DisposeOnComplete;

            // Shown in the secondary context, since the primary context still hosts the selection
            // popup's spinner overlay settings and instruction flow.
            var exchangePopupResult = await _showPopupCommand.CreateAndShowPopupAsync<IJokerExchangePopup, bool>(
                _jokerPathResolver.GetExchangePopupPath(), _secondaryViewContext, StopToken, RunExchangePopup, showingBehavior, OverlaySettings.SpinnerOverlay);

            if (exchangePopupResult.IsCancelled)
            {
                Complete(Monosyne.Unit.Nothing);
                return;
            }

            // A true result means sharing was requested; a feed post is built from the brag info
            // only when the session supports sharing.
            if (exchangePopupResult.Result)
            {
                if (_authenticatedSession.SupportsSharing)
                {
                    if (_exchangeResult.bragInfo != null)
                    {
                        await _feedpostSharingCommand.ExecuteAsync(this, Feedpost.FromBragInfo(_exchangeResult.bragInfo));
                    }
                    else
                    {
                        Log.Warn("No brag info found for Joker sharing!");
                    }
                }
            }
        }

        /// <summary>
        /// Runs as the popup's configure callback and fills it with a view model and title for the
        /// chosen item.
        /// </summary>
        private async void RunExchangePopup(IJokerExchangePopup popup)
        {
            var itemViewModel = _itemViewModelFactory.Create(_selectedItem.ItemInfo);
            var title = _itemTitleProvider.GetItemTitle(_selectedItem.ItemInfo.ItemId);

            popup.SetSelectedItem(itemViewModel, title);

            // run popup animation and wait for server result
            await Task.WhenAll(popup.AnimateAsync(), _exchangeTaskSource.Task);

            // show popup controls
            var exchangeResult = await _exchangeTaskSource.Task;
            // A completed exchange shows the controls, including the sharing ones only when the
            // session supports sharing; any other outcome completes the controller.
            if (exchangeResult.IsCompleted)
            {
                popup.ShowControls(_authenticatedSession.SupportsSharing);
            }
            else
            {
                Complete(Monosyne.Unit.Nothing);
            }
        }

        /// <summary>
        /// Runs after the exchange popup closes and hands JokerExchange rewards to the shared
        /// handler on the primary context.
        /// </summary>
        private Task HandleItemRewardsAsync()
        {
            return _rewardsHandler.HandleAsync(this, RewardEvent.JokerExchange, RewardsHandlerSettings.Default, _primaryViewContext);
        }


        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(JokerController));
    }
}
