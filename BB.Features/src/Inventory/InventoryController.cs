/*
 * Shows the inventory popup for the current user or another user. It first loads the viewed user's
 * session data, then hands the popup to a tabs controller. OnInitialize must run before OnStart.
 * It builds the shared InventoryInfo, opens a child container scope with a mode-specific
 * composition module, creates the popup and seeds the result from the current session. OnStart
 * starts showing the popup, raises Opened, awaits the loading in ShowContentAsync and completes
 * with the result. While the popup is open, HandleEvent either writes change events into that
 * result or swaps it for an album or chef variant and closes the popup. OnStop raises Closed, and
 * OnDispose releases the popup and the scope.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Chef.Infrastructure;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.Events;
using BB.Features.GiftCenter;
using BB.Features.Inventory.Composition;
using BB.Features.Inventory.Events;
using BB.Features.Inventory.Results;
using BB.Features.ResourceConfig;
using BB.Features.Utils;
using BB.Logging;
using BB.ScreenTracking;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Inventory {
    public class InventoryController : ControllerWithResultBase<InventoryControllerResult> {
        /// <summary>
        /// Inputs from the opener. InventoryMode picks the composition module, popup background and
        /// tab layout. UserId and FrameId go to the load controller, CityId and TierNumber to the
        /// tabs controller, and InitialTab can be overridden by GetLegalTab.
        /// </summary>
        public class Parameters {
            public InventoryMode InventoryMode;

            public InventoryTab InitialTab;

            public string UserId;

            public int FrameId;

            public int CityId;

            public bool EditProfileRequested;

            public int TierNumber;
        }

        private readonly IContainer _container;

        private readonly IUiFactory _uiFactory;

        private readonly GameSession _gameSession;

        private readonly ViewContextFactory _viewContextFactory;

        private readonly Parameters _parameters;

        private readonly IShowPopupCommand _showPopupCommand;

        private readonly IOpenGiftCenterCommand _openGiftCenterCommand;

        private readonly IInventoryEventDispatcher _eventDispatcher;

        private readonly ICreateControllerCommand _createControllerCommand;

        private readonly IScreenTracker _screenTracker;

        private readonly ISceneHolder _sceneHolder;

        private readonly ChefSettings _chefSettings;

        private readonly IUpdateEquipmentCommand _updateEquipmentCommand;

        private readonly IInventoryPathResolver _inventoryPathProvider;

        private readonly IResourceConfigLoader _resourceConfigLoader;

        /// <summary>
        /// Child scope opened in OnInitialize. Both child controllers and IGameSessionProvider are
        /// resolved from it, and it is disposed in OnDispose.
        /// </summary>
        private IContainer _inventoryScope;

        /// <summary>
        /// The popup's token, so closing the popup also cancels the loading steps that use it.
        /// </summary>
        private System.Threading.CancellationToken _token;

        private IInventoryPopup _popup;

        /// <summary>
        /// Seeded from the current session and kept current by HandleEvent. It may be replaced by a
        /// wrapping album or chef result before Complete hands it back.
        /// </summary>
        private InventoryControllerResult _result;

        /// <summary>
        /// Task from ShowPopupAsync, started but not awaited in OnStart. Completion and
        /// cancellation both await it first.
        /// </summary>
        private Task _showPopupTask;

        private InventoryInfo _inventoryInfo;

        /// <summary>
        /// True while the last activated tab was CustomDaubers or AvatarFrames. Read on the next
        /// tab switch to decide whether equipment must be sent.
        /// </summary>
        private bool _shouldUpdateEquipment;

        /// <summary>
        /// On the bingo or slots map with the chef setting OpenInsteadOfMap, OpenChefEvent is not
        /// consumed here and falls through to base.HandleEvent.
        /// </summary>
        private bool NeedToBubbleChefEvent => (_sceneHolder.Scene == SceneType.BingoMap || _sceneHolder.Scene == SceneType.SlotsMap) && _chefSettings.OpenInsteadOfMap;

        public InventoryController(IContainer container, IUiFactory uiFactory, GameSession gameSession, ViewContextFactory viewContextFactory, Parameters parameters, IShowPopupCommand showPopupCommand, IOpenGiftCenterCommand openGiftCenterCommand, IInventoryEventDispatcher eventDispatcher, ICreateControllerCommand createControllerCommand, IScreenTracker screenTracker, ISceneHolder sceneHolder, ChefSettings chefSettings, IUpdateEquipmentCommand updateEquipmentCommand, IInventoryPathResolver inventoryPathProvider, IResourceConfigLoader resourceConfigLoader) {
            _container = container;
            _uiFactory = uiFactory;
            _gameSession = gameSession;
            _viewContextFactory = viewContextFactory;
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _openGiftCenterCommand = openGiftCenterCommand;
            _eventDispatcher = eventDispatcher;
            _createControllerCommand = createControllerCommand;
            _screenTracker = screenTracker;
            _sceneHolder = sceneHolder;
            _chefSettings = chefSettings;
            _updateEquipmentCommand = updateEquipmentCommand;
            _inventoryPathProvider = inventoryPathProvider;
            _resourceConfigLoader = resourceConfigLoader;
        }

        protected override void OnInitialize() {
            _inventoryInfo = new InventoryInfo(_parameters.UserId, _parameters.InventoryMode, _resourceConfigLoader.GetConfig<InventoryResourceConfig>(_inventoryPathProvider.GetConfigPath()), _parameters.EditProfileRequested);
            // The scope is named after the mode. User gets UserInventoryModule and every other
            // mode gets FriendInventoryModule. Registering the same InventoryInfo instance lets
            // scoped services share the state set here.
            _inventoryScope = _container.OpenScope(_parameters.InventoryMode.ToString(), delegate(ContainerBuilder builder) {
                ICompositionModule compositionModule;
                if (_parameters.InventoryMode == InventoryMode.User) {
                    compositionModule = new UserInventoryModule();
                } else {
                    compositionModule = new FriendInventoryModule();
                }

                compositionModule.Load(builder);
                builder.RegisterInstance(_inventoryInfo);
            });
            // WithMode must run on creation: in Friend mode it switches the background, and
            // ShowContent later reads the mode to pick the tab layout.
            _popup = _uiFactory.Create<IInventoryPopup>(_inventoryPathProvider.GetInventoryPopupViewPath(), true).WithMode(_parameters.InventoryMode);
            _screenTracker.AddScreen(_popup, string.Format("{0} {1}", _parameters.InventoryMode, "Inventory"));
            _token = _popup.Token;
            // Unchanged fields keep the session's present values, so the opener can apply the
            // result as a whole.
            _result = new InventoryControllerResult {
                Privacy = _gameSession.UserProfile.Privacy, 
                DauberId = _gameSession.UserInventory.DauberId, 
                DauberColorId = _gameSession.UserInventory.DauberColor, 
                AvatarFrameId = _gameSession.UserInventory.FrameId, 
                Flag = _gameSession.UserProfile.Flag
            };
        }

        protected override async void OnStart() {
            // The linked token stops the show when either the popup closes or this controller
            // stops.
            using (System.Threading.CancellationTokenSource linkedTokenSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(_token, base.StopToken)) {
                // Not awaited here, so loading runs while the popup appears.
                _showPopupTask = _showPopupCommand.ShowPopupAsync(_popup, base.ViewContext, linkedTokenSource.Token, ShowingBehaviors.DefaultNoTapOutside);
                _eventDispatcher.RaiseOpened();
                await ShowContentAsync();
                Complete(_result);
            }
        }

        protected override void OnStop() {
            _eventDispatcher.RaiseClosed();
        }

        protected override void OnDispose() {
            _popup.Dispose();
            _inventoryScope.Dispose();
        }

        /// <summary>
        /// Returning true consumes the event. The five change events update single fields so the
        /// result reflects the user's last choice; unknown events go to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e) {
            if (e is PrivacyChangedEvent privacyChangedEvent) {
                _result.Privacy = privacyChangedEvent.Privacy;
                return true;
            }

            if (e is DauberChangedEvent dauberChangedEvent) {
                _result.DauberId = dauberChangedEvent.DauberId;
                return true;
            }

            if (e is DauberColorChangedEvent dauberColorChangedEvent) {
                _result.DauberColorId = dauberColorChangedEvent.DauberColorId;
                return true;
            }

            if (e is AvatarFrameChangedEvent avatarFrameChangedEvent) {
                _result.AvatarFrameId = avatarFrameChangedEvent.AvatarFrameId;
                return true;
            }

            if (e is FlagChangedEvent flagChangedEvent) {
                _result.Flag = flagChangedEvent.Flag;
                return true;
            }

            if (e is OpenGiftCenterEvent openGiftCenterEvent) {
                ShowGiftCenter(openGiftCenterEvent.GiftCenterOpeningParameters, openGiftCenterEvent);
                return true;
            }

            if (e is OpenAlbumEvent openAlbumEvent) {
                // The existing result is wrapped with the album id and the popup closed, so the
                // opener gets both the edits and the album request.
                _result = new OpenAlbumInventoryControllerResult(_result, openAlbumEvent.AlbumId);
                _popup.DoClose(Unit.Nothing);
                return true;
            }

            if (e is OpenChefEvent openChefEvent && !NeedToBubbleChefEvent) {
                _result = new OpenChefInventoryControllerResult(_result, openChefEvent.LinkAction.ChefId);
                _popup.DoClose(Unit.Nothing);
                return true;
            }

            // Account linking closes the popup but leaves the result as it is.
            if (e is BB.Features.Communication.Authentication.LinkAccount.LinkAccountEvent) {
                _popup.DoClose(Unit.Nothing);
                return true;
            }

            if (e is FriendshipStatusChangedEvent friendshipStatusChangedEvent) {
                _popup.FriendIconVisible = friendshipStatusChangedEvent.AreFriends;
                return true;
            }

            // Each tab switch may flush equipment chosen on the tab being left.
            if (e is InventoryTabActivated inventoryTabActivatedEvent) {
                HandleUpdateEquipment(inventoryTabActivatedEvent.Tab);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Sends the dauber, colour and frame ids only if the tab being left was one that edits
        /// them, then records the new tab. Example: AvatarFrames then UserInfo sends the ids and
        /// clears the flag; UserInfo then CustomDaubers sends nothing and sets it. The flag is
        /// written after the await.
        /// </summary>
        private async void HandleUpdateEquipment(InventoryTab tab) {
            if (_shouldUpdateEquipment) {
                await _updateEquipmentCommand.ExecuteAsync(_result.DauberId, _result.DauberColorId, _result.AvatarFrameId, base.StopToken);
            }

            _shouldUpdateEquipment = tab.In(InventoryTab.CustomDaubers, InventoryTab.AvatarFrames);
        }

        /// <summary>
        /// Opens the gift center in a child view context and completes the event only after the
        /// command finishes, so whoever raised it can wait on the event.
        /// </summary>
        private async void ShowGiftCenter(GiftCenterOpeningParameters openingParameters, OpenGiftCenterEvent openGiftCenterEvent) {
            await _openGiftCenterCommand.ExecuteAsync(this, openingParameters, base.ViewContext.CreateChild());
            openGiftCenterEvent.Complete();
        }

        /// <summary>
        /// Shows a spinner while two steps run. The load controller initializes the scope's game
        /// session provider for the viewed user, then the tabs controller is created for the chosen
        /// tab. If either step is cancelled, CancelInternalAsync runs and the method returns early.
        /// Otherwise the spinner goes away, the tabs are revealed and the friend icon is set.
        /// </summary>
        private async Task ShowContentAsync() {
            // This view context is used only for the load controller and is disposed once loading
            // finishes.
            using (IViewContext viewContext = _viewContextFactory(Canvas, "InventoryController")) {
                using (_popup.ShowSpinner()) {
                    InventoryLoadController.Parameters parameters = new InventoryLoadController.Parameters {
                        UserId = _parameters.UserId, 
                        FrameId = _parameters.FrameId, 
                        Token = _token
                    };
                    // The load controller runs in the inventory scope with the popup token. On
                    // cancellation the popup is closed before cancelling.
                    if ((await _createControllerCommand.CreateAndAddControllerAsync<InventoryLoadController, InventoryLoadController.Parameters, Unit>(this, parameters, null, null, viewContext, null, _inventoryScope, _token, OverlaySettings.NoOverlay)).IsCancelled) {
                        _popup.DoClose(Unit.Nothing);
                        await CancelInternalAsync();
                        return;
                    }

                    InventoryTab legalTab = GetLegalTab();
                    InventoryTabsController.Parameters tabsParameters = new InventoryTabsController.Parameters {
                        InitialTab = legalTab, 
                        Popup = _popup, 
                        CityId = _parameters.CityId, 
                        TierNumber = _parameters.TierNumber
                    };
                    using (System.Threading.CancellationTokenSource cancellationTokenSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(base.StopToken, _token)) {
                        // Created with a token linked to the stop and popup tokens. It is attached
                        // with AddController only after creation succeeds.
                        OperationResult<InventoryTabsController> operationResult = await _createControllerCommand.CreateControllerAsync<InventoryTabsController, InventoryTabsController.Parameters>(tabsParameters, null, base.ViewContext, Canvas, _inventoryScope, cancellationTokenSource.Token);
                        if (operationResult.IsCancelled) {
                            await CancelInternalAsync();
                            return;
                        }

                        AddController(operationResult.Result);
                    }
                }
            }

            // Runs after the spinner is disposed. IsFriend depends on Relations, which may have
            // been set during loading.
            _popup.ShowContent();
            _popup.FriendIconVisible = _inventoryInfo.IsFriend;
            // OnStart's Complete waits here for the popup task.
            await _showPopupTask;
        }

        /// <summary>
        /// Resolves the provider that the load controller initialized. When the viewed user is
        /// someone else with a private profile, it forces UserInfo. Example: InitialTab
        /// CustomDaubers on another user's private profile gives UserInfo, while the user's own
        /// profile keeps CustomDaubers.
        /// </summary>
        private InventoryTab GetLegalTab() {
            IGameSessionProvider provider = _inventoryScope.Resolve(typeof(IGameSessionProvider)) as IGameSessionProvider;
            if (provider.GameSession.UserProfile.UserId != _gameSession.UserProfile.UserId && provider.GameSession.UserProfile.IsPrivate && _parameters.InitialTab != InventoryTab.UserInfo) {
                return InventoryTab.UserInfo;
            }

            return _parameters.InitialTab;
        }

        /// <summary>
        /// Waits for the popup task before calling Cancel on this controller.
        /// </summary>
        private async Task CancelInternalAsync() {
            await _showPopupTask;
            Cancel();
        }
    }
}
