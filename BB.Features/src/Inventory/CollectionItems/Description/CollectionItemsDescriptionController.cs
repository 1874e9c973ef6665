/*
 * Shows a popup that pages through one city's collection items for a tier, starting at a requested
 * item, and finishes with a result saying whether it was closed or the user chose to send an item
 * as a gift. OnInitialize loads the item view models, builds the table model and configures the
 * popup. OnStart wires the popup and pass-count events, starts the request countdown tooltip and
 * awaits the popup, then completes as Closed. The collection pass button runs a staged flow around
 * a shared CollectionPassUsageContext: confirm, apply on the server, then animate, hand out
 * rewards and reload the models. The arrow buttons move a column position and a wrapping item
 * index that feed analytics.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.BingoGame;
using BB.Features.CityPreview;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.Common.Communication.Services;
using BB.Features.CollectionPass.Common.Models;
using BB.Features.CollectionPass.ConfirmationPopup;
using BB.Features.CollectionPass.ConfirmationPopup.Popup;
using BB.Features.CollectionPass.UseAnimation;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.Inventory.CollectionItems.Analytics;
using BB.Features.Inventory.CollectionItems.Description.Common;
using BB.Features.Inventory.CollectionItems.Description.Models;
using BB.Features.Inventory.CollectionItems.Description.Views;
using BB.Features.Inventory.CollectionItems.Description.Views.Buttons;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Rewards;
using BB.Features.ShareWithFriends;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using IXTALOR.Log;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Features.Inventory.CollectionItems.Description
{
    /// <summary>
    /// The result carries a close state and, for SendCollection, the clicked item view model, which
    /// the opening command reads.
    /// </summary>
    public class CollectionItemsDescriptionController : ControllerWithResultBase<CollectionItemDescriptionResult>
    {
        #region Members

        private readonly IUiFactory                                 _uiFactory;
        private readonly IInboxTimersFacade                         _facade;
        private readonly IGiftCenterSettings                        _giftCenterSettings;
        private readonly IShowPopupCommand                          _showPopupCommand;
        private readonly IOpenShareWithFriendsPopupCommand          _openShareWithFriendsPopupCommand;
        private readonly ICityPreviewFacade                         _cityPreviewFacade;
        /// <summary>
        /// CityId also selects _cityFacade in the constructor; CityCategory is only used for
        /// analytics.
        /// </summary>
        private readonly Parameters                                 _parameters;
        private readonly IBingoSocialNetworkSettings                _bingoSocialNetworkSettings;
        private readonly ICollectionItemsAnalytics                  _collectionItemsAnalytics;
        private readonly ICollectionItemsDescriptionPathResolver    _pathResolver;
        private readonly ICollectionPassCommunicationService        _collectionPassCommunicationService;
        private readonly ICollectionItemsDataRepository             _collectionItemsDataRepository;
        /// <summary>
        /// Built once from the injected factory for _parameters.CityId, so every city and
        /// collection lookup here is bound to that city.
        /// </summary>
        private readonly ICityFacade                                _cityFacade;
        private readonly IRewardsHandler                            _rewardHandler;
        private readonly ICollectionPassManager                     _collectionPassManager;
        private readonly ICreateControllerCommand                   _createControllerCommand;
        private readonly IBingoGameStateManager                     _bingoGameStateManager;
        
        /// <summary>
        /// Created in OnInitialize on the popup's frame pulse and disposed in OnDispose; it drives
        /// the request wait tooltip.
        /// </summary>
        private Countdown                                   _countdown;
        private ICollectionItemsDescriptionPopup            _popup;
        /// <summary>
        /// Replaced after a collection pass is applied; the popup's Model is reassigned at that
        /// point.
        /// </summary>
        private CollectionItemsDescriptionTableModel        _tableModel;
        /// <summary>
        /// The index fields are positions in this array; when a pass is applied the array is
        /// replaced and the indices are kept as they are.
        /// </summary>
        private CollectionItemViewModel[]                   _viewModels;
        /// <summary>
        /// Null until the first collection pass click; each click creates a new one that the flow
        /// steps read and update.
        /// </summary>
        private CollectionPassUsageContext                  _collectionPassUsageContext;

        /// <summary>
        /// Not wrapped: it starts at columnsDivide plus the item index and moves by one per arrow
        /// click, while the item index wraps.
        /// </summary>
        private int _currentColumn;
        /// <summary>
        /// Kept in the range 0 to _viewModels.Length - 1 by the arrow handlers.
        /// </summary>
        private int _currentItemIndex;
        /// <summary>
        /// Item index before the last arrow click, used as the previous item in the open analytics
        /// event.
        /// </summary>
        private int _previousItemIndex;

        #endregion

        #region Init
        
        public CollectionItemsDescriptionController(
            IUiFactory uiFactory,
            IInboxTimersFacade facade,
            IGiftCenterSettings giftCenterSettings,
            IShowPopupCommand showPopupCommand,
            IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand,
            ICityPreviewFacade cityPreviewFacade,
            Parameters parameters,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ICollectionItemsAnalytics collectionItemsAnalytics,
            ICollectionItemsDescriptionPathResolver pathResolver,
            ICollectionPassCommunicationService collectionPassCommunicationService,
            ICollectionItemsDataRepository collectionItemsDataRepository, 
            Func<int, ICityFacade> cityFacadeFactory, 
            IRewardsHandler rewardHandler, 
            ICollectionPassManager collectionPassManager, 
            ICreateControllerCommand createControllerCommand, 
            IBingoGameStateManager bingoGameStateManager)
        {
            _uiFactory = uiFactory;
            _facade = facade;
            _giftCenterSettings = giftCenterSettings;
            _showPopupCommand = showPopupCommand;
            _openShareWithFriendsPopupCommand = openShareWithFriendsPopupCommand;
            _cityPreviewFacade = cityPreviewFacade;
            _parameters = parameters;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _collectionItemsAnalytics = collectionItemsAnalytics;
            _pathResolver = pathResolver;
            _collectionPassCommunicationService = collectionPassCommunicationService;
            _collectionItemsDataRepository = collectionItemsDataRepository;
            // The factory is invoked here with parameters.CityId, so parameters must be non-null
            // when the controller is built.
            _cityFacade = cityFacadeFactory.Invoke(parameters.CityId);
            _rewardHandler = rewardHandler;
            _collectionPassManager = collectionPassManager;
            _createControllerCommand = createControllerCommand;
            _bingoGameStateManager = bingoGameStateManager;
        }
        
        protected override void OnInitialize()
        {
            // The order of the tier's sorted items becomes the order of _viewModels, which the
            // item indices and the arrow wrapping follow.
            _viewModels = _collectionItemsDataRepository.GetCollectionItemModels(_cityFacade.City.Id, _cityFacade.Collection.GetSortedItems(_parameters.TierNumber));

            // Matched by ItemId here, while CalculateInitialItemIndex then looks up its position
            // by Id.
            var initialViewModel = _viewModels.FirstOrDefault(x => x.ItemId == _parameters.InitialItemId);

            // The table gets 2 * columnsDivide columns and the start column is offset by
            // columnsDivide; for example a result of 50 with item index 3 gives 100 columns and
            // start column 53.
            int columnsDivide = TableParameters.CalculateColumnsDividing(_viewModels.Length, 1000);
            
            _tableModel     = new CollectionItemsDescriptionTableModel(1, 2 * columnsDivide, _viewModels);
            _currentItemIndex = CalculateInitialItemIndex(initialViewModel);
            _currentColumn    = columnsDivide + _currentItemIndex;

            // The gift center is offered only when it is supported and at least one of sending,
            // requesting, social features or the send-gifts-only feature is on.
            bool supportsGiftCenter = _giftCenterSettings.SupportsGiftCenter &&
                                      (_giftCenterSettings.SupportsSendGifts ||
                                       _giftCenterSettings.SupportsRequestGifts ||
                                       _giftCenterSettings.SupportsShowingSocialFeatures ||
                                       _bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled);
            
            // The popup is configured with the active pass count and button state, the initial
            // item, the start column and whether requesting gifts is supported.
            _popup = _uiFactory.Create<ICollectionItemsDescriptionPopup>(_pathResolver.ResolveCollectionItemsDescriptionPopupPath())
                .WithSupportsGiftCenter(supportsGiftCenter)
                .WithCollectionPass(_collectionPassManager.GetActivePassesCount(), GetCollectionPassButtonState())
                .WithCollection(initialViewModel)
                .WithColumn(_currentColumn)
                .WithRequestGift(_giftCenterSettings.SupportsRequestGifts);

            // Cities the preview facade reports as previews get the preview mode; all others get
            // the default mode.
            if (_cityPreviewFacade.IsPreview(_parameters.CityId))
                _popup.AsPreview();
            else
                _popup.AsDefault();

            // The countdown ticks on the popup content's frame pulse.
            _countdown = new Countdown(_popup.Content.GetFramePulse());
        }

        /// <summary>
        /// Handlers are attached before the popup is shown so no click or pass-count change is
        /// missed while it is open.
        /// </summary>
        protected override async void OnStart()
        {
            _popup.Model                   =  _tableModel;
            _popup.GiftClicked             += OnGiftClicked;
            _popup.RequestClicked          += OnRequestClicked;
            _popup.CollectionPassClicked   += OnCollectionPassClicked;
            _popup.NextClicked             += OnNextClicked;
            _popup.PreviousClicked         += OnPreviousClicked;
            _popup.Closing                 += OnPopupClosing;
            _collectionPassManager.PassCountChanged += OnCollectionPassCountChanged;
            
            // Sets up the request tooltip before the popup appears.
            RefreshTooltip();
            
            // The child view context lives only while the popup is showing and is disposed once
            // the show call returns.
            using (var viewContext = ViewContext.CreateChild())
            {
                await _showPopupCommand.ShowPopupAsync(
                    _popup,
                    viewContext,
                    StopToken,
                    ShowingBehaviors.DefaultNoTapOutside
                );
            }

            // Reached when the show task returns, so closing the popup by itself yields the Closed
            // state.
            Complete(new CollectionItemDescriptionResult(CollectionItemDescriptionResult.CloseState.Closed));
        }
        
        /// <summary>
        /// Detaches each handler attached in OnStart; the countdown handlers are detached in
        /// OnDispose instead.
        /// </summary>
        protected override void OnStop()
        {
            _popup.GiftClicked             -= OnGiftClicked;
            _popup.RequestClicked          -= OnRequestClicked;
            _popup.CollectionPassClicked   -= OnCollectionPassClicked;
            _popup.NextClicked             -= OnNextClicked;
            _popup.PreviousClicked         -= OnPreviousClicked;
            _popup.Closing                 -= OnPopupClosing;
            _collectionPassManager.PassCountChanged -= OnCollectionPassCountChanged;
        }
        
        protected override void OnDispose()
        {
            // The popup is disposed first, then the countdown handlers are removed before the
            // countdown itself is disposed.
            _popup.Dispose();
            UnsubscribeFromCountdown();
            _countdown.Dispose();
        }
        
        #endregion

        #region Tooltip

        /// <summary>
        /// The countdown targets the later of the two request expiry dates; for example 10:05 and
        /// 10:20 give a countdown to 10:20, while two past dates start nothing.
        /// </summary>
        private void RefreshTooltip()
        {
            DateTime giftRequest     = _facade.GetMessageExpirationDate(MessageType.Request, RewardType.Collection,     0);
            DateTime freeGiftRequest = _facade.GetMessageExpirationDate(MessageType.Request, RewardType.FreeCollection, 0);

            DateTime latestExpiryDate = giftRequest > freeGiftRequest
                ? giftRequest
                : freeGiftRequest;

            //If user gift request is expired we don't show the countdown at all
            if (Time.Now < latestExpiryDate)
            {
                SubscribeToCountdown();
                _countdown.Start(latestExpiryDate);
            }
        }

        /// <summary>
        /// Each tick passes the remaining time to the tooltip text.
        /// </summary>
        private void CountdownOnUpdated(TimeSpan timeSpan)
        {
            _popup.UpdateRequestTooltip(timeSpan);
        }

        /// <summary>
        /// Removes the handlers so a later RefreshTooltip subscribes only one set again, then hides
        /// the tooltip.
        /// </summary>
        private void CountdownOnStopped(TimeSpan timeSpan)
        {
            UnsubscribeFromCountdown();
            _popup.HideRequestWaitTooltip();
        }

        private void SubscribeToCountdown()
        {
            _countdown.Started += CountdownOnStarted;
            _countdown.Updated += CountdownOnUpdated;
            _countdown.Stopped += CountdownOnStopped;
        }

        /// <summary>
        /// Started shows the tooltip that Updated then keeps current.
        /// </summary>
        private void CountdownOnStarted(TimeSpan timeSpan)
        {
            _popup.ShowRequestWaitTooltip();
        }

        /// <summary>
        /// Called both when the countdown stops and in OnDispose.
        /// </summary>
        private void UnsubscribeFromCountdown()
        {
            _countdown.Started -= CountdownOnStarted;
            _countdown.Updated -= CountdownOnUpdated;
            _countdown.Stopped -= CountdownOnStopped;
        }
        
        #endregion
        
        #region Button callbacks

        /// <summary>
        /// Reports leaving the current item with the Gift method, then completes so the opening
        /// command can open the gift center for this item.
        /// </summary>
        private void OnGiftClicked(CollectionItemViewModel collectionItem)
        {
            ReportExitCollectionItem(_currentItemIndex, CollectionItemsMethodExit.Gift);
            Complete(new CollectionItemDescriptionResult(CollectionItemDescriptionResult.CloseState.SendCollection, collectionItem));
        }

        /// <summary>
        /// After the share popup closes, the tooltip is recomputed from the facade's current expiry
        /// dates, but only if the controller was not stopped meanwhile.
        /// </summary>
        private async void OnRequestClicked(CollectionItemViewModel collectionItem)
        {
            _popup.HideRequestWaitTooltip();
            
            using (var viewContext = ViewContext.CreateChild())
                await _openShareWithFriendsPopupCommand.ExecuteAsync(this, GetRequestedItemModel(collectionItem), viewContext);

            if (IsControllerAlive)
                RefreshTooltip();
        }
        
        /// <summary>
        /// A fresh context is made per click, and the close button stays disabled for the whole
        /// flow; the finally block re-enables it even when the flow throws or is cancelled.
        /// </summary>
        private async void OnCollectionPassClicked(CollectionItemViewModel collectionItem)
        {
            try
            {
                _collectionPassUsageContext = new CollectionPassUsageContext();
                _popup.DisableCloseButton();

                // Steps run in order under StopToken; the condition lambdas read the shared
                // context that earlier steps update, so apply needs a confirmation, the
                // not-applied path needs a failed apply and the congratulation path needs a
                // successful one.
                await new Flow(StopToken, nameof(OnCollectionPassClicked))
                        .WithVoid(() =>
                        {
                            _collectionPassUsageContext.Start();
                        })
                        .WithVoid(() =>
                        {
                            _popup.LockCollectionPassButton();
                        })
                        .WithTask(() =>
                        {
                            return ShowConfirmationPopupAsync(collectionItem);
                        })
                        .WithTask(
                            () =>
                            {
                                return ApplyCollectionPassAsync(collectionItem);
                            },
                            () =>
                                _collectionPassUsageContext.IsUserConfirmUsePass)
                        .WithVoid(
                            () =>
                            {
                                NotApplyCollectionPassFlow();
                            }, 
                            () => 
                                !_collectionPassUsageContext.IsApplySucceed)
                        .WithTask(
                            () =>
                            {
                                return PlayCollectionPassCongratulationFlowAsync(collectionItem);
                            },
                            () =>
                                _collectionPassUsageContext.IsApplySucceed)
                        .WithVoid(() =>
                        {
                            // On the not-applied path the context is stopped both in
                            // NotApplyCollectionPassFlow and here.
                            _collectionPassUsageContext.Stop();
                        })
                        .Run();

            }
            finally
            {
                _popup?.EnableCloseButton();
            }

        }

        #endregion

        #region Flow

        /// <summary>
        /// On success the pass is marked used, the use animation plays, the item's amount is bumped
        /// and animated, the server's rewards go to the reward handler, then the button, pass count
        /// and all view models are refreshed.
        /// </summary>
        private Task PlayCollectionPassCongratulationFlowAsync(CollectionItemViewModel collectionItem)
        {
            return new Flow(StopToken, nameof(PlayCollectionPassCongratulationFlowAsync))
                            .WithVoid(() =>
                                {
                                    // Uses the pass id returned by the server in the apply result.
                                    _collectionPassManager.UsePass(_collectionPassUsageContext.ApplyResult.CollectionPassId);
                                })
                            .WithTask(() =>
                                {
                                    return ShowUseCollectionPassAnimationAsync(collectionItem.ItemId, collectionItem.CollectionType);
                                })
                            .WithVoid(() =>
                                {
                                    UpdateCollectionItemViewModel(collectionItem);
                                })
                            .WithTask(() =>
                                {
                                    return _popup.ShowAmountAnimationAsync(StopToken);
                                })
                            .WithTask(() =>
                                {
                                    // Rewards from the apply result are handed over as an array
                                    // with the inventory handler settings.
                                    return _rewardHandler.HandleAsync(this, _collectionPassUsageContext.ApplyResult.Rewards.ToArray(), RewardsHandlerSettings.InventoryRewardsHandlerSettings);
                                })
                            .WithVoid(() =>
                                {
                                    _popup.UnlockCollectionPassButton();
                                })
                            .WithVoid(() =>
                                {
                                    // Refreshed explicitly because OnCollectionPassCountChanged
                                    // skips updates while the context reports a pass in use.
                                    RefreshCollectionPassAmount();
                                })
                            .WithVoid(() =>
                                {
                                    RefreshAllCollectionItemViewModels();
                                }).Run();
        }

        /// <summary>
        /// Runs the confirmation popup as a child controller and marks the context confirmed only
        /// when it was not cancelled, the controller is alive and the answer is not Cancel.
        /// </summary>
        private async Task ShowConfirmationPopupAsync(CollectionItemViewModel collectionItem)
        {
            var parameters = new CollectionPassConfirmationController.Parameters(collectionItem);

            var result = await _createControllerCommand.CreateAndAddControllerAsync<CollectionPassConfirmationController, CollectionPassConfirmationController.Parameters, CollectionPassConfirmationPopupResult>(this, parameters);

            if (result.IsCancelled || IsControllerDead || result.Result == CollectionPassConfirmationPopupResult.Cancel)
                return;

            _collectionPassUsageContext.ConfirmUse();
        }

        /// <summary>
        /// The server result is stored only when the request was not cancelled and the controller
        /// is still alive; otherwise the context gets no apply result.
        /// </summary>
        private async Task ApplyCollectionPassAsync(CollectionItemViewModel collectionItem)
        {
            var applyResult = await _collectionPassCommunicationService.RequestApplyCollectionPassAsync(collectionItem.ItemId, ViewContext, StopToken);

            if (applyResult.IsCancelled || IsControllerDead)
                return;

            _collectionPassUsageContext.SetApplyResult(applyResult.Result);
        }

        /// <summary>
        /// Restores the button, ends the pass use and shows the manager's current pass count.
        /// </summary>
        private void NotApplyCollectionPassFlow()
        {
            _popup.UnlockCollectionPassButton();
            _collectionPassUsageContext.Stop();
            RefreshCollectionPassAmount();
        }

        private void RefreshCollectionPassAmount()
        {
            int activePassesCount = _collectionPassManager.GetActivePassesCount();
            _popup.RefreshCollectionPassAmount(activePassesCount);
        }

        /// <summary>
        /// Before the first pass click the context is null, so every change is shown; during a pass
        /// use the flow refreshes the amount itself at its end.
        /// </summary>
        private void OnCollectionPassCountChanged(int activePassCount, int usedPassCount)
        {
            if (_collectionPassUsageContext == null || !_collectionPassUsageContext.IsCollectionPassInUse)
                _popup.RefreshCollectionPassAmount(activePassCount);
        }
        #endregion

        #region Use Animation

        /// <summary>
        /// The use animation runs as a child controller drawn on this popup, and the returned task
        /// finishes with that controller.
        /// </summary>
        private Task ShowUseCollectionPassAnimationAsync(int collectionItemId, CollectionType collectionType)
        {
            var parameters = new UseCollectionPassController.Parameters
            {
                AnimationContent = _popup,
                CollectionItemId = collectionItemId,
                CollectionType   = collectionType
            };

            return _createControllerCommand.CreateAndAddControllerAsync<UseCollectionPassController, UseCollectionPassController.Parameters, Unit>(this, parameters);
        }

        #endregion

        private void UpdateCollectionItemViewModel(CollectionItemViewModel collectionItem)
        {
            // The clicked view model is changed in place, one more copy and marked collected,
            // before the table is invalidated.
            collectionItem.ItemAmount++;
            collectionItem.IsItemCollected = true;

            //We need to update as this method could be called right after PG changed.
            collectionItem.IsAmountVisible = false; 
            _tableModel.Invalidate();
            collectionItem.IsAmountVisible = true;
        }

        private void RefreshAllCollectionItemViewModels()
        {
            // Reloaded by city and tier from the repository, unlike OnInitialize, which goes
            // through the city facade's sorted tier items.
            _viewModels = _collectionItemsDataRepository.GetViewModels(_parameters.CityId,_parameters.TierNumber);

            _tableModel = GetTableModel();

            _popup.Model = _tableModel;
            _popup.RefreshView();

        }

        /// <summary>
        /// Same column formula as OnInitialize; _currentColumn is not recalculated when the table
        /// is rebuilt.
        /// </summary>
        private CollectionItemsDescriptionTableModel GetTableModel()
        {
            int columnsDivide = TableParameters.CalculateColumnsDividing(_viewModels.Length, 1000);

            return new CollectionItemsDescriptionTableModel(1, 2 * columnsDivide, _viewModels);
        }

        /// <summary>
        /// AlwaysGiftable items are requested as giftable awards; any other gift type is requested
        /// as a tradeable award.
        /// </summary>
        private static RequestedItem GetRequestedItemModel(CollectionItemViewModel model)
        {
            return new RequestedItem
            {
                Id   = model.Id,
                Name = model.ItemName,
                RewardType = model.ItemGiftType == CollectionGiftType.AlwaysGiftable
                    ? RewardType.CollectionGiftableAward
                    : RewardType.CollectionTradeableAward
            };
        }

        /// <summary>
        /// The column always advances, while the item index wraps from the last item to the first;
        /// with 5 items, index 4 becomes 0 and column 57 becomes 58.
        /// </summary>
        private void OnNextClicked()
        {
            _currentColumn++;
            _previousItemIndex = _currentItemIndex;
            _currentItemIndex  = _currentItemIndex == _viewModels.Length - 1
                ? 0
                : _currentItemIndex + 1;
            
            // The exit is reported for the item being left, then the open for the new one with it
            // as previous.
            ReportExitCollectionItem(_previousItemIndex, CollectionItemsMethodExit.RightArrow);
            ReportOpenCollectionItem();
        }

        /// <summary>
        /// Mirrors OnNextClicked: index 0 wraps to the last item and the column moves back by one.
        /// </summary>
        private void OnPreviousClicked()
        {
            _currentColumn--;
            _previousItemIndex = _currentItemIndex;
            _currentItemIndex  = _currentItemIndex == 0
                ? _viewModels.Length - 1
                : _currentItemIndex - 1;
            
            ReportExitCollectionItem(_previousItemIndex, CollectionItemsMethodExit.LeftArrow);
            ReportOpenCollectionItem();
        }

        /// <summary>
        /// Closing the popup reports leaving the current item with the ExitClick method.
        /// </summary>
        private void OnPopupClosing(OperationResult<Unit> _)
        {
            ReportExitCollectionItem(_currentItemIndex, CollectionItemsMethodExit.ExitClick);
        }

        #region Analytics

        /// <summary>
        /// itemIndex must be a valid position in _viewModels.
        /// </summary>
        private void ReportExitCollectionItem(int itemIndex, CollectionItemsMethodExit methodExit)
        {
            _collectionItemsAnalytics.ReportExitCollectionItem(
                cityCategory: _parameters.CityCategory,
                itemId: _viewModels[itemIndex].ItemId,
                methodExit: methodExit);
        }

        /// <summary>
        /// Reports the arrow as the channel, along with the item left behind.
        /// </summary>
        private void ReportOpenCollectionItem()
        {
            _collectionItemsAnalytics.ReportOpenCollectionItem(
                cityCategory: _parameters.CityCategory,
                itemId: _viewModels[_currentItemIndex].ItemId,
                previousItemId: _viewModels[_previousItemIndex].ItemId,
                channelJoined: CollectionItemsChannelJoined.CollectionItemArrow);
        }
        #endregion

        /// <summary>
        /// Linear search by Id; if no item matches, the first item is used.
        /// </summary>
        private int CalculateInitialItemIndex(CollectionItemViewModel initialViewModel)
        {
            for (int i = 0; i < _viewModels.Length; i++)
            {
                if (_viewModels[i].Id == initialViewModel.Id)
                    return i;
            }

            //Can't be but still
            return 0;
        }
        
        /// <summary>
        /// Slots cities hide the button; otherwise it is disabled while the bingo user state is
        /// Granted, Queued or Playing and enabled in all other states.
        /// </summary>
        private CollectionPassButtonState GetCollectionPassButtonState()
        {
            if (_cityFacade.City.Type == CityType.Slots)
                return CollectionPassButtonState.NotVisible;
            
            return _bingoGameStateManager.GetCurrentUserState().In(BingoUserState.Granted, BingoUserState.Queued, BingoUserState.Playing)
                ? CollectionPassButtonState.Disabled
                : CollectionPassButtonState.Enabled;
        }
        
        #region Parameters
        
        /// <summary>
        /// Filled field by field by OpenCollectionItemDescriptionCommand from its own Parameters.
        /// </summary>
        public class Parameters
        {
            public int          CityId;
            public int          TierNumber;
            public int          InitialItemId;
            public CityCategory CityCategory;
        }
        
        #endregion

    }
}
