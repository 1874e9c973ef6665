/*
 * Runs the dialog shown when the big win wheels finish, and completes with Unit.Nothing once the
 * player leaves it. OnStart builds three things: a child rewards panel, the city postcard and one
 * framed view per won collection item. It then shows the dialog with the total win, reveals the
 * items one after another and wires the collect and share buttons. A collect or share click
 * removes every handler, shares if that button was pressed, and then goes to
 * CheckCollectionComplete. That step either opens a second collection-complete phase with its own
 * button handlers or hides the dialog and completes. _collectOnlyButton and _isShareAvailable are
 * shared between both phases and are re-evaluated when the second phase opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using BB.Controllers;
using BB.Slots.Common.Commands;
using BB.Commands;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Assets.Download;
using BB.Features.Feed.Model;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using BB.Slots.Features.Common;
using BB.Slots.Features.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Layouts.Segments;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    internal class BigWinWheelsFinishController : ControllerWithResultBase
    {
        /// <summary>
        /// Step used to space out item reveals. The waits in ShowItems run one after another, so
        /// each wait adds to the ones before it. With three items the waits are 0, 100 and 200, and
        /// the reveals land at 0, 100 and 300 timer units after the loop starts.
        /// </summary>
        private const int ItemShowingDelay = 100;

        private readonly BigWinWheelsFinishControllerParams _parameters;
        private readonly ISlotUserSession _slotUserSession;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IShareBigWinImageCommand _shareBigWinImageCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICityFacade _cityFacade;
        private readonly IFramedCollectionItemViewFactory _framedCollectionItemViewFactory;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Decided in OnInitialize for the first phase. It is re-evaluated in
        /// CheckCollectionComplete and passed to HideFinishDialogAsync, so it always reflects the
        /// phase that is currently showing.
        /// </summary>
        private bool _isShareAvailable;

        /// <summary>
        /// Handed to the child RewardsController as TextModesSettings. These four reward types are
        /// displayed in Number mode.
        /// </summary>
        private readonly Dictionary<RewardType, TextModes> _rewardsTextModesSettings = new Dictionary<RewardType, TextModes>
        {
            {RewardType.Coins, TextModes.Number},
            {RewardType.SlotFreeSpin, TextModes.Number},
            {RewardType.SlotBigWin, TextModes.Number},
            {RewardType.FreeSpin, TextModes.Number}
        };

        /// <summary>
        /// The button that means collect in the current phase. It is CollectOnlyButton when a share
        /// button is shown beside it, and CollectNoShareButton otherwise. Unsubscribe detaches
        /// handlers from whichever button this field holds at that moment.
        /// </summary>
        private ButtonNode _collectOnlyButton;

        private CollectionItemsStack _finishCollectionItemsStack;

        /// <summary>
        /// Filled by SetItemsWon in the same order as ItemsWon and read by ShowItems. It must be
        /// set before ShowItems runs.
        /// </summary>
        private IBigWinWheelsItemFrameView[] _items;

        public BigWinWheelsFinishController(BigWinWheelsFinishControllerParams parameters, ISlotUserSession slotUserSession, IOverlayFactory overlayFactory, IRemoteResourceLoader remoteResourceLoader, IFeedpostSharingCommand feedpostSharingCommand, IShareBigWinImageCommand shareBigWinImageCommand, Func<int, ICityFacade> cityFacadeFactory, ICreateControllerCommand createControllerCommand, IFramedCollectionItemViewFactory framedCollectionItemViewFactory, AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _slotUserSession = slotUserSession;
            _overlayFactory = overlayFactory;
            _remoteResourceLoader = remoteResourceLoader;
            _feedpostSharingCommand = feedpostSharingCommand;
            _shareBigWinImageCommand = shareBigWinImageCommand;
            _createControllerCommand = createControllerCommand;
            // The facade is bound to the session's city at construction. AddSlotPostcard reads the
            // postcard path from it.
            _cityFacade = cityFacadeFactory(slotUserSession.CityId);
            _framedCollectionItemViewFactory = framedCollectionItemViewFactory;
            _authenticatedSession = authenticatedSession;
        }

        protected override void OnInitialize()
        {
            // SetItemsWon inserts every won item frame into this stack.
            _finishCollectionItemsStack = new CollectionItemsStack(_parameters.View.FinishItemsContainer);

            //You can't share the same feedpost twice
            _isShareAvailable = !_parameters.IsRestored && _authenticatedSession.SupportsSharing;
            // The choice between the two collect buttons must match the layout
            // ShowFinishDialogAsync gets for the same _isShareAvailable value.
            _collectOnlyButton = _isShareAvailable ? _parameters.View.CollectOnlyButton : _parameters.View.CollectNoShareButton;
        }

        /// <summary>
        /// SetItemsWon must run before ShowItems, because ShowItems walks _items. Buttons are wired
        /// only after the show animation finishes, so clicks made while the dialog is still
        /// appearing have no handler.
        /// </summary>
        protected override async void OnStart()
        {
            AddRewardsInfo();
            AddSlotPostcard();

            SetItemsWon(_parameters.ItemsWon);
            _parameters.View.BlackoutBackground();

            await _parameters.View.ShowFinishDialogAsync(_isShareAvailable, _parameters.TotalWin);

            // Not awaited, so the buttons become live while items are still being revealed.
            ShowItems();

            _collectOnlyButton.Clicked += CollectOnlyButtonOnClicked;

            if (_isShareAvailable)
            {
                _parameters.View.CollectShareButton.Clicked += CollectShareButtonOnClicked;
            }
        }

        /// <summary>
        /// The reveal loop is cancelled through StopToken. The caught OperationCanceledException
        /// lets a controller stopped mid-reveal end the loop without an error. An empty ItemsWon
        /// array shows nothing.
        /// </summary>
        private async void ShowItems()
        {
            try
            {
                for (var i = 0; i < _items.Length; i++)
                {
                    await GameTimer.Wait(i * ItemShowingDelay, Canvas.GetFramePulse(), StopToken).ConfigureAwait(true);
                    _items[i].Show(true);
                }
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
        }

        protected override void OnStop()
        {
        }

        /// <summary>
        /// Detaches from the view's buttons, because the view can outlive this controller.
        /// </summary>
        protected override void OnDispose()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Unsubscribing first makes a second click, or a click on the share button, do nothing
        /// while the next step runs.
        /// </summary>
        private void CollectOnlyButtonOnClicked()
        {
            Unsubscribe();
            CheckCollectionComplete();
        }

        private async void CollectShareButtonOnClicked()
        {
            Unsubscribe();

            // The spinner overlay covers the whole share request and is removed when the using
            // block ends, before the collection check.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // With no items won (null or empty), an image of the total win and win type is
                // shared. Otherwise a collection feedpost listing the won item ids is shared.
                if (_parameters.ItemsWon.IsNullOrEmpty())
                {
                    await _shareBigWinImageCommand.ExecuteAsync(this, Canvas, _parameters.TotalWin, _parameters.WinType).ConfigureAwait(true);
                }
                else
                {
                    await _feedpostSharingCommand.ExecuteAsync(this,
                        Feedpost.CollectionList(_parameters.ItemsWon.Select(i => i.Id).ToArray()));
                }
            }

            CheckCollectionComplete();
        }

        /// <summary>
        /// Second-phase collect: no further step follows, so the dialog is hidden and the
        /// controller completes.
        /// </summary>
        private async void CollectionCollectOnlyButtonOnClicked()
        {
            Unsubscribe();
            await CompleteControllerAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Second-phase share posts an achievement feedpost for AchievementReward.ItemId, then
        /// completes the same way as collect.
        /// </summary>
        private async void CollectionCollectShareButtonOnClicked()
        {
            Unsubscribe();

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                await _feedpostSharingCommand.ExecuteAsync(this,
                    Feedpost.Achievement(_parameters.AchievementReward.ItemId));
            }

            await CompleteControllerAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// The second phase opens only when the collection is complete and an achievement reward is
        /// present. In every other case the dialog closes at once.
        /// </summary>
        private async void CheckCollectionComplete()
        {
            if (_parameters.IsCollectionComplete && _parameters.AchievementReward != null)
            {
                // The first-phase value is kept so the view can move from the old button layout to
                // the new one. In this phase sharing depends only on session support, and
                // IsRestored is not checked.
                var wasShareAvailable = _isShareAvailable;
                _isShareAvailable = _authenticatedSession.SupportsSharing;
                await _parameters.View.ShowCollectionCompleteAsync(wasShareAvailable, _isShareAvailable).ConfigureAwait(true);

                // The controller may have been stopped during the animation. In that case no
                // handlers are attached.
                if (IsControllerAlive)
                {
                    // The button is picked again because share availability can differ from the
                    // first phase. The old button's handler was already removed by the click
                    // handler that led here.
                    _collectOnlyButton = _isShareAvailable ? _parameters.View.CollectOnlyButton : _parameters.View.CollectNoShareButton;
                    _collectOnlyButton.Clicked += CollectionCollectOnlyButtonOnClicked;

                    if (_isShareAvailable)
                    {
                        _parameters.View.CollectShareButton.Clicked += CollectionCollectShareButtonOnClicked;
                    }
                }
            }
            else
            {
                await CompleteControllerAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Completion is skipped for a controller that is no longer alive. The collections panel is
        /// turned off before the hide animation starts.
        /// </summary>
        private async Task CompleteControllerAsync()
        {
            if (IsControllerAlive)
            {
                _parameters.View.ToggleCollectionsPanel(false);
                await _parameters.View.HideFinishDialogAsync(_parameters.IsCollectionComplete, _isShareAvailable).ConfigureAwait(true);
                Complete(Unit.Nothing);
            }
        }

        /// <summary>
        /// Removes the handlers of both phases, so any caller can use it without knowing which
        /// phase is active.
        /// </summary>
        private void Unsubscribe()
        {
            _collectOnlyButton.Clicked -= CollectOnlyButtonOnClicked;
            _parameters.View.CollectShareButton.Clicked -= CollectShareButtonOnClicked;

            _collectOnlyButton.Clicked -= CollectionCollectOnlyButtonOnClicked;
            _parameters.View.CollectShareButton.Clicked -= CollectionCollectShareButtonOnClicked;
        }

        private void AddSlotPostcard()
        {
            // The postcard node fills the bounds of CityPostcardContainer and loads the city's
            // postcard asset.
            var postcardView = new RemoteResourceNode<RemoteResourceContentView>(_parameters.View.Content.Game, _remoteResourceLoader, true);
            postcardView.BoundingRect = _parameters.View.CityPostcardContainer.BoundingRect;
            postcardView.Path = _cityFacade.PostcardAssetPath;
            _parameters.View.CityPostcardContainer.AddChild(postcardView);
        }

        private void AddRewardsInfo()
        {
            // The child rewards panel is sized from RewardSizeContainer, aligned to the end
            // vertically and placed in CollectionInfoContainer.
            var controllerParameters = new RewardsControllerParameters
            {
                CityId = _slotUserSession.CityId,
                RewardSize = _parameters.View.RewardSizeContainer.BoundingRect.Size(),
                VerticalRewardsAlignMode = SegmentAlignMode.End,
                TextModesSettings = _rewardsTextModesSettings
            };

            // The returned value is discarded. The child is attached to this controller through
            // the command.
            _ = _createControllerCommand.CreateAndAddController<RewardsController, RewardsControllerParameters>(this, controllerParameters, canvas: _parameters.View.CollectionInfoContainer);
        }

        /// <summary>
        /// Creates one shared frame per won item. The second argument is !IsCollected, so items not
        /// collected before get true.
        /// </summary>
        private void SetItemsWon(CollectionItem[] itemsWon)
        {
            _items = new IBigWinWheelsItemFrameView[itemsWon.Length];

            for (var i = 0; i < itemsWon.Length; i++)
            {
                var collectionItem = itemsWon[i];
                var itemFrame = _framedCollectionItemViewFactory.CreateShared<IBigWinWheelsItemFrameView>(collectionItem.Id, !collectionItem.IsCollected);

                // Frames are registered with the view and their content is added to the stack in
                // ItemsWon order, which keeps _items[i] lined up with its stack position.
                _parameters.View.AddOwnership(itemFrame);
                _finishCollectionItemsStack.InsertItem(itemFrame.Content);

                _items[i] = itemFrame;
            }
        }
    }
}
