/*
 * Runs one slot city session, from loading to exit. OnInitialize registers the city's slot
 * component types in the container and builds the view tree under _cityView. OnStart attaches that
 * tree and starts a preloader. A ProceedToRoomEvent then builds the background, chat, machine and
 * experience widget. From there, each machine result either ends the session or hands control to a
 * pick game or big win wheels sub-controller, whose completion restarts the machine and waits for
 * its next result. Reporter errors, disconnects and exits end the session through Complete with
 * one of the nested result types, and OnStop claims pending rewards and detaches the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.TopPanel.Widgets.Experience;
using BB.Messaging;
using BB.MonosyneExt;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Controllers.Parameters;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Ui;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Layout;
using BB.Slots.Common.Views.Sounds;
using BB.Slots.Features.BigWinWheels;
using BB.Slots.Features.BigWinWheels.Controllers;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.Chat.Controllers;
using BB.Slots.Features.Chat.Controllers.Parameters;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Events;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Core;
using Core.Utils;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Threading;

namespace BB.Slots.Common.Controllers
{
    /// <summary>
    /// Finishes with exactly one SlotCityResultBase subtype, passed to Complete from the preloader,
    /// machine, sub-game or error-reporter paths.
    /// </summary>
    public class SlotCityController : ControllerWithResultBase<SlotCityController.SlotCityResultBase>
    {
        /// <summary>
        /// The constructor is protected, so results are only created through the nested subclasses
        /// below.
        /// </summary>
        public class SlotCityResultBase : ControllerResultBase
        {
            protected SlotCityResultBase(ControllerBase controller) : base(controller) {}
        }
        /// <summary>
        /// Produced by error code 617 and by a non-graceful messaging disconnect. It carries the
        /// CityId taken from the controller parameters.
        /// </summary>
        public class SlotCityDisconnectedResult : SlotCityResultBase
        {
            public int CityId;
            public SlotCityDisconnectedResult(int cityId, ControllerBase controller) : base(controller)
            {
                CityId = cityId;
            }
        }
        /// <summary>
        /// Produced when the machine reports an exit. Also produced when a pick game is cancelled,
        /// or big win wheels fails or exits the city, as long as the reporter has not marked an
        /// error as handled.
        /// </summary>
        public class SlotCityExitedResult : SlotCityResultBase
        {
            public SlotCityExitedResult(ControllerBase controller) : base(controller) {}
        }
        /// <summary>
        /// Produced only when the preloader reports cancellation.
        /// </summary>
        public class SlotCityCancelledResult : SlotCityResultBase
        {
            public SlotCityCancelledResult(ControllerBase controller) : base(controller) {}
        }
        /// <summary>
        /// Produced only when the preloader reports failure.
        /// </summary>
        public class SlotCityFailedResult : SlotCityResultBase
        {
            public SlotCityFailedResult(ControllerBase controller) : base(controller) {}
        }
        /// <summary>
        /// Produced by OnErrorOccured for every code except 617, keeping the reporter's code and
        /// message unchanged.
        /// </summary>
        public class SlotCityFailedWithCodeResult : SlotCityResultBase
        {
            public readonly int Code;
            public readonly string Message;
            public SlotCityFailedWithCodeResult(int code, string message, ControllerBase controller) : base(controller)
            {
                Code = code;
                Message = message;
            }
        }
        /// <summary>
        /// Copies the preloader's reconnect result field for field.
        /// </summary>
        public class SlotCityReconnectResult : SlotCityResultBase
        {
            public readonly int NewCityId;
            public readonly int OldCityId;
            public readonly string FriendId;
            public SlotCityReconnectResult(int newCityId, int oldCityId, string friendId, ControllerBase controller) : base(controller)
            {
                NewCityId = newCityId;
                OldCityId = oldCityId;
                FriendId = friendId;
            }
        }
        
        /// <summary>
        /// Every reward listed here is claimed in OnStop, before the BlitzyTreasure events and the
        /// session-end rewards.
        /// </summary>
        private static readonly RewardEvent[] ClaimRewardEventsOnExit = new RewardEvent[]
        {
            RewardEvent.AchievementsDone,
            RewardEvent.DailyMissions,
            RewardEvent.CollectingSkin,
            RewardEvent.WeeklyParty,
            RewardEvent.TooltipFromServer
        };
        private readonly IUiFactory _uiFactory;
        private readonly IContainer _container;
        /// <summary>
        /// CityId from these parameters keys the session ids, the slot data lookup, the view
        /// registrations and the daily bonus filter.
        /// </summary>
        private readonly SlotCityControllerParams _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISlotViewsFactory _slotSceneFactory;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ISlotUserSession _slotSession;
        private readonly ICityMapper _cityMapper;
        private readonly IMachineSoundModel _machineSoundModel;
        private readonly IBigWinWheelsSoundModel _bwwSoundModel;
        private readonly ISlotErrorReporter _slotErrorReporter;
        private readonly IErrorHandler _errorHandler;
        private readonly IRewardsManager _rewardsManager;
        private readonly ISlotFactory _slotFactory;
        private readonly ISlotServiceApi _slotServiceApi;
        private readonly ISlotLayoutFactory _layoutFactory;

        /// <summary>
        /// Holds the layout, snapshot, top-most and background nodes that the snapshot and sub-game
        /// paths move around.
        /// </summary>
        private CityViews _cityScenes;
        private ContainerNode _cityView;
        private SlotChatController _chatController;
        private SlotMachineController _machineController;
        private ExperienceWidgetController _experienceWidgetController;
        private SlotPreloaderController _preloaderController;
        /// <summary>
        /// Non-null only between a big win wheels snapshot and the ReleaseSnapshotEvent that
        /// disposes it.
        /// </summary>
        private SnapshotHolder _snapshotHolder;
        private RoomInfo _roomInfo;
        /// <summary>
        /// Set by CitySelectedEvent. OnStop unsubscribes from messages only when this is set, so an
        /// unsubscribe always follows a subscribe.
        /// </summary>
        private bool _citySelected;

        public SlotCityController(SlotCityControllerParams parameters, IContainer container, IUiFactory uiFactory, 
                                  ICreateControllerCommand createControllerCommand, 
                                  IOverlayFactory overlayFactory, ISlotViewsFactory slotSceneFactory, 
                                  ISlotScenesProvider slotScenesProvider, ISlotUserSession slotSession,  
                                  ICityMapper cityMapper, IMachineSoundModel machineSoundModel, 
                                  IBigWinWheelsSoundModel bwwSoundModel, 
                                  ISlotErrorReporter slotErrorReporter, 
                                  IErrorHandler errorHandler, 
                                  IRewardsManager rewardsManager, 
                                  ISlotFactory slotFactory, ISlotServiceApi slotServiceApi, ISlotLayoutFactory layoutFactory)
        {
            _parameters = parameters;
            _container = container;
            _uiFactory = uiFactory;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _slotSceneFactory = slotSceneFactory;
            _slotScenesProvider = slotScenesProvider;
            _slotSession = slotSession;
            _cityMapper = cityMapper;
            _machineSoundModel = machineSoundModel;
            _bwwSoundModel = bwwSoundModel;
            _slotErrorReporter = slotErrorReporter;
            _errorHandler = errorHandler;
            _rewardsManager = rewardsManager;
            _slotFactory = slotFactory;
            _slotServiceApi = slotServiceApi;
            _layoutFactory = layoutFactory;
        }

        /// <summary>
        /// Builds the node tree and registrations only. _cityView is not attached to Canvas until
        /// OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
            _cityScenes = new CityViews();

            _slotSession.CityId = _parameters.CityId;
            // The session stores both the raw id and the id produced by the city mapper for
            // outgoing use.
            _slotSession.MappedCityId = _cityMapper.MapOutgoingId(_parameters.CityId);
            
            RegisterSlotComponentTypes();

            var layout = _layoutFactory.CreateLayout();
            _slotScenesProvider.Layout = layout;

            // Root of every node this controller owns. It is added to Canvas in OnStart, removed
            // in OnStop, and disposed in OnDispose.
            _cityView = new ContainerNode(Canvas.Game) {Id = GetType().Name + "._cityView"};
            _cityView.AddChild(layout);
            // Layout content draws at order 1. The background added later sets its own content to
            // order 0.
            layout.Content.DrawOrder = 1;
            _cityScenes.SlotLayoutView = layout;
            _cityScenes.SlotSnapshotContainer = CreateContainer(ScenesOrder.SlotSnapshot);
            
            _cityScenes.TopMostContainer = CreateContainer(ScenesOrder.TopMost);
            // Created inactive here and attached to TopMostContainer in OnStart.
            _slotScenesProvider.ClickAnywhereNode = new ClickAnywhereNode(Canvas.Game) {Active = false};

            // The provider receives this controller's Canvas, not _cityView.
            _slotScenesProvider.CityContainer = Canvas;
        }

        protected override void OnStart()
        {
            // Subscribed before the preloader starts, so errors raised while loading already end
            // the session. Both handlers are removed in OnStop.
            _slotErrorReporter.ErrorOccured += OnErrorOccured;
            _slotErrorReporter.SlotDisconnected += OnSlotDisconnected;
            
            Canvas.AddChild(_cityView);
            _cityScenes.TopMostContainer.AddChild(_slotScenesProvider.ClickAnywhereNode);
            
            // Must run before anything reads the provider's sound scenes, because CreateSlotSounds
            // is what assigns them.
            InitSoundModels();
            _preloaderController = _createControllerCommand.CreateAndAddController<SlotPreloaderController, SlotPreloaderControllerParams>(this, 
                                                                                                                                          new SlotPreloaderControllerParams 
                                                                                                                                          {
                                                                                                                                              JoinSource = _parameters.JoinSource,
                                                                                                                                              JoinUserId = _parameters.JoinUserId,
                                                                                                                                          }, 
                                                                                                                                          null, 
                                                                                                                                          ViewContext, _cityScenes.TopMostContainer);

            // Only the preloader's result is awaited here. A done result leaves the controller
            // running until a ProceedToRoomEvent arrives.
            this.WaitForResult(_preloaderController.Result, result => OnPreloaderResultAsync(result));
        }

        /// <summary>
        /// Only the done result keeps the session alive. Cancelled, failed and reconnect each
        /// complete the controller, and any other type does nothing.
        /// </summary>
        private Task OnPreloaderResultAsync(SlotPreloaderController.SlotPreloaderResultBase result)
        {
            if (result is SlotPreloaderController.SlotPreloaderDoneResult done)
            {
                // Kept so the chat controller created in OnProceedToSlotRoom gets the room.
                _roomInfo = done.RoomInfo;
                DispatchBubblingEvent(CityLoadedEvent.Default);
            }
            else if (result is SlotPreloaderController.SlotPreloaderCancelledResult)
            {
                Complete(new SlotCityCancelledResult(this));
            }
            else if (result is SlotPreloaderController.SlotPreloaderFailedResult)
            {
                Complete(new SlotCityFailedResult(this));
            }
            else if (result is SlotPreloaderController.SlotPreloaderReconnectResult r)
            {
                Complete(new SlotCityReconnectResult(r.NewCityId, r.OldCityId, r.FriendId, this));
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs in this order: unsubscribe messages if a city was selected, detach the reporter
        /// handlers, claim rewards, then remove the view.
        /// </summary>
        protected override void OnStop()
        {
            if (_citySelected)
            {
                _slotServiceApi.UnsubscribeFromMessages();
            }

            // After these removals, errors or disconnects reported after stop no longer reach the
            // handlers that call Complete.
            _slotErrorReporter.ErrorOccured -= OnErrorOccured;
            _slotErrorReporter.SlotDisconnected -= OnSlotDisconnected;

            ClaimPendingSlotRewards();

            Canvas.RemoveChild(_cityView);
        }

        /// <summary>
        /// Framework components were registered ExternallyOwned, so the container leaves their
        /// disposal to this loop.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var comp in _slotFactory.GetSlotData(_parameters.CityId).BuiltFrameworkComponents)
            {
                comp.Dispose();
            }

            _cityView.DisposeIfNotNull();
        }
        
        /// <summary>
        /// An async void event handler. It resumes on the game thread before reporting or
        /// completing, whatever thread raised the event.
        /// </summary>
        private async void OnErrorOccured(int code, string message, Exception exception)
        {
            await SwitchContext.To(Canvas.Game.GameThreadEnvironment);
            
            // Code 617 goes to the general error handler with a "Can't connect" prefix and ends
            // the session as disconnected, not failed.
            if (code == 617)
            {
                _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(617, "Can't connect: " + message, exception));
                Complete(new SlotCityDisconnectedResult(_parameters.CityId, this));
            }
            else
            {
                Complete(new SlotCityFailedWithCodeResult(code, message, this));
            }
        }

        private void OnSlotDisconnected(MessagingDisconnectedEventArgs args)
        {
            // Graceful disconnects are ignored. Only an unexpected drop ends the session.
            if (!args.Graceful)
            {
                Complete(new SlotCityDisconnectedResult(_parameters.CityId, this));
            }
        }

        /// <summary>
        /// ProceedToRoomEvent and CitySelectedEvent are consumed by returning true. The apparatus
        /// and snapshot events are acted on and still passed to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ProceedToRoomEvent)
            {
                OnProceedToSlotRoom();
                return true;
            }

            if (e is ApparatusActivatedEvent)
            {
                // The chat is created stopped in OnProceedToSlotRoom. Apparatus activation is what
                // starts it.
                _chatController.Start();
            }
            
            if (e is ApparatusDeactivatedEvent)
            {
                _chatController.Stop();
            }
            
            if (e is ReleaseSnapshotEvent)
            {
                // The holder's action restores the background and disposes the snapshot nodes.
                // Clearing the field keeps a second event from releasing it again.
                if (_snapshotHolder != null)
                {
                    _snapshotHolder.ReleaseSnapshot();
                    _snapshotHolder = null;
                }
            }

            if (e is CitySelectedEvent)
            {
                OnCitySelectedEvent();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Both models get the same pair of shared and slot sound contents, which must already
        /// exist.
        /// </summary>
        private void InitSoundModels()
        {
            CreateSlotSounds();
            _machineSoundModel.Initialize(_slotScenesProvider.SharedSoundsScene.Content, _slotScenesProvider.SoundsScene.Content);
            _bwwSoundModel.Initialize(_slotScenesProvider.SharedSoundsScene.Content, _slotScenesProvider.SoundsScene.Content);
        } 
        
        /// <summary>
        /// The shared sounds view comes from the UI factory and the slot sounds view from the slot
        /// views factory. Both become children of _cityView and are published on the provider.
        /// </summary>
        private void CreateSlotSounds()
        {
            try
            {
                var sharedSoundsScene = _uiFactory.Create<ISharedSoundsView>(true);
                _cityView.AddChild(sharedSoundsScene);
                _slotScenesProvider.SharedSoundsScene = sharedSoundsScene;
            }
            catch (Exception)
            {
                throw;
            }
            try
            {
                var slotSounds = _slotSceneFactory.CreateAndInitialize<ISlotSoundsView>();
                _cityView.AddChild(slotSounds);
                _slotScenesProvider.SoundsScene = slotSounds;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Order matters: background, then chat (stopped at once), then MachineReadyEvent, then
        /// machine. The preloader is removed only after the machine controller exists.
        /// </summary>
        private void OnProceedToSlotRoom()
        {
            var bg = _slotSceneFactory.CreateAndInitialize<IBackgroundView>();
            _cityScenes.SlotLayoutView.BackgroundContainer.AddChild(bg);
            // Puts the background's content at draw order 0, below the layout content set to 1 in
            // OnInitialize.
            bg.Content.DrawOrder = 0;
            _cityScenes.BackgroundView = bg;
            _slotScenesProvider.BackgroundScene = bg;

            _chatController = _createControllerCommand.CreateAndAddController<SlotChatController, SlotChatControllerParams>(this,
                                                                                                                             new SlotChatControllerParams 
                                                                                                                             {
                                                                                                                                 RoomInfo = _roomInfo
                                                                                                                             }, 
                                                                                                                             null,
                                                                                                                             ViewContext, _cityScenes.SlotLayoutView.ChatContainer);
            // Stopped right after creation. It is started by ApparatusActivatedEvent.
            _chatController.Stop();
            DispatchBubblingEvent(MachineReadyEvent.Default);

            _machineController = _createControllerCommand.CreateAndAddController<SlotMachineController, SlotMachineControllerParams>(this,
                                                                                                                                     new SlotMachineControllerParams 
                                                                                                                                     {
                                                                                                                                         TutorialPlaceholder = _cityView
                                                                                                                                     },
                                                                                                                                     null,
                                                                                                                                     ViewContext, _cityScenes.SlotLayoutView.MachineContainer);
            RemoveController(_preloaderController);
            _preloaderController = null;
            
            
            // The experience widget gets its canvas through the configuration callback instead of
            // a view container argument.
            _experienceWidgetController = _createControllerCommand.CreateAndAddController<ExperienceWidgetController>(this, c =>
            {
                c.SetCanvas(_slotScenesProvider.Layout.ExperienceContainer);
            }, null);
            _machineSoundModel.GetCustomSound("slot_enter").Play(true);

            // Begins the result loop. Every sub-game that completes normally registers this wait
            // again.
            this.WaitForResult(_machineController.Result, result => OnSlotResultAsync(result));
        }

        /// <summary>
        /// Both the start and restore variants of each sub-game go to the same launcher. The
        /// machine's exit result is the only one that ends the session here.
        /// </summary>
        private Task OnSlotResultAsync(SlotMachineController.SlotMachineResultBase result)
        {
            if (result is SlotMachineController.ExitMachineResult)
            {
                Complete(new SlotCityExitedResult(this));
            }
            else if (result is SlotMachineController.StartBigWinWheelsResult bwwResult)
            {
                // A fresh big win starts from the reported coins and type with no saved frame.
                return StartBigWheelsGameAsync(bwwResult.Data.CoinsWon, bwwResult.Data.BigWinType, null);
            }
            else if (result is SlotMachineController.RestoreBigWinWheelsResult bwwRestoreResult)
            {
                // A restore passes 0 coins and BigWinType.All and resumes from the saved frame.
                return StartBigWheelsGameAsync(0, BigWinType.All, bwwRestoreResult.Data.Frame);
            }
            else if (result is SlotMachineController.StartPickGameResult startPickResult)
            {
                return StartPickGameAsync(startPickResult.Data);
            }
            else if (result is SlotMachineController.RestorePickGameResult restorePickResult)
            {
                return StartPickGameAsync(restorePickResult.Data);
            }

            return Task.CompletedTask;
        }

        private void OnCitySelectedEvent()
        {
            _citySelected = true;
            _slotServiceApi.SubscribeOnMessages();
        }

        /// <summary>
        /// The invisible overlay stays up across the await, until the pick game controller has been
        /// created. Unlike big win wheels, no snapshot is taken.
        /// </summary>
        private async Task StartPickGameAsync(PickGameData data)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                _chatController.Stop();

                _machineController.Stop();
                _experienceWidgetController.Stop();
                // The machine is stopped before it is unloaded. OnScatterGameResultAsync reloads
                // it before starting it again.
                _machineController.Unload();

                var pickGameAdapterParams = new PickGameAdapterParams
                {
                    Data = data
                };

                // The pick game is placed in TopMostContainer and gets this controller's
                // container. StopToken lets stopping this controller cut the creation short.
                var result = await _createControllerCommand.CreateControllerAsync<PickGameAdapterController, PickGameAdapterParams>(pickGameAdapterParams, null, ViewContext,
                                                                                                                                   _cityScenes.TopMostContainer, _container, StopToken);
                // If creation does not complete, nothing is added and no result is awaited.
                if (result.IsCompleted)
                {
                    var controller = result.Result;
                    AddController(controller);
                    this.WaitForResult(controller.Result, pgr => OnScatterGameResultAsync(pgr));
                }
            }
        }

        /// <summary>
        /// The sub-controller is removed first, whatever the outcome.
        /// </summary>
        private Task OnScatterGameResultAsync(PickGameResultBase result)
        {
            RemoveController(result.Controller);

            if (result is PickGameCompletedResult completedResult)
            {
                // Reload and restart happen under an invisible overlay, in the reverse order of
                // the stop in StartPickGameAsync.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    _experienceWidgetController.Start();
                    _machineController.Reload();
                    _machineController.Start();
                }

                var args = new PickGameCompletedEvent(completedResult.WinAmount, completedResult.LastResponse);
                DispatchBubblingEvent(args);
                // The same event object is sent both up and down the controller tree.
                DispatchDivingEvent(args);
                this.WaitForResult(_machineController.Result, r => OnSlotResultAsync(r));
            }
            else if (result is PickGameCanceledResult)
            {
                // A cancelled pick game exits the session only when the reporter has not marked an
                // error as handled.
                if (!_slotErrorReporter.IsErrorHandled)
                {
                    Complete(new SlotCityExitedResult(this));
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The experience widget stops and the snapshot is taken before the overlay, while the
        /// machine is still loaded. The frozen image therefore stays visible after the unload.
        /// </summary>
        private async Task StartBigWheelsGameAsync(long coinsWon, BigWinType winType, BigWinWheelsFrameModel model)
        {
            _experienceWidgetController.Stop();

            _snapshotHolder = await TakeSlotSnapshotAsync();

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                _chatController.Stop();

                _machineController.Stop();
                _machineController.Unload();

                var bwwParams = new BigWinWheelsControllerParams
                {
                    TotalWin = coinsWon, 
                    WinType = winType,
                    RestoredFrame = model
                };
                // Unlike the pick game, no container is passed here. StopToken still applies.
                var result = await _createControllerCommand.CreateControllerAsync<BigWinWheelsController, BigWinWheelsControllerParams>(bwwParams, null, 
                                                                                                                                      ViewContext, _cityScenes.TopMostContainer, null,
                                                                                                                                      StopToken);
                if (result.IsCompleted)
                {
                    var controller = result.Result;
                    AddController(controller);
                    this.WaitForResult(controller.Result, r => OnBigWinWheelsResultAsync(r));
                }
            }
        }

        /// <summary>
        /// Mirrors OnScatterGameResultAsync. Here both a failed result and an exit-city result lead
        /// to the exit check.
        /// </summary>
        private Task OnBigWinWheelsResultAsync(BigWinWheelsResultBase result)
        {
            RemoveController(result.Controller);

            if (result is BigWinWheelsCompletedResult completedResult)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    _experienceWidgetController.Start();
                    _machineController.Reload();
                    _machineController.Start();
                }

                var args = new BigWinWheelsCompletedEvent(completedResult.Result);

                DispatchBubblingEvent(args);
                DispatchDivingEvent(args);

                this.WaitForResult(_machineController.Result, r => OnSlotResultAsync(r));
            }
            else if (result is BigWinWheelsFailedResult || result is BigWinWheelsExitCityResult)
            {
                if (!_slotErrorReporter.IsErrorHandled)
                {
                    Complete(new SlotCityExitedResult(this));
                }
            }

            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Moves _cityView under a render target for one frame and shows the rendered texture at
        /// the projection's position. It then moves the texture and target into
        /// SlotSnapshotContainer and puts _cityView back on Canvas.
        /// </summary>
        private async Task<SnapshotHolder> TakeSlotSnapshotAsync()
        {
            var proj = _cityView.Game.GetCurrentProjection();
            TextureRendererNode texture = new TextureRendererNode(_cityView.Game) {Id = GetType().Name + ".texture"};
            texture.TransformModel.Position = new Monosyne.Vector2D(proj.X, proj.Y);
            
            var rt = new RenderTargetNode(_cityView.Game, 0);
            rt.Id = GetType().Name + ".snapshotRt";
            
            
            rt.Renderer.CoordinateSystemF = proj;
            rt.Renderer.BlendState = _cityView.Game.RenderSupport.BlendStatesManager.AlphaBlend;
            // Draws once per frame. Deactivating the target after the awaited frame pass leaves
            // the texture holding that frame.
            rt.Renderer.Mode = Monosyne.Renderers.RenderTargetRendererMode.DrawOncePerFrame;
            rt.Renderer.Size = new Monosyne.Size((int)proj.Width, (int)proj.Height);
            // Hands each rendered texture to the node that displays it.
            rt.Renderer.TextureReady += t =>
            {
                texture.TextureRenderer.Texture = t;
            };
            
            // _cityView is detached from Canvas before it is added to the render target, so it has
            // one parent at a time.
            Canvas.RemoveChild(_cityView);
            Canvas.AddChild(texture);
            Canvas.AddChild(rt);
            
            rt.AddChild(_cityView);
            
            // Waits one frame pass so the render target draws _cityView at least once.
            await rt.Game.NextFrameActionPass;

            rt.Active = false;
            
            Canvas.RemoveChild(texture);
            Canvas.RemoveChild(rt);
            
            rt.RemoveChild(_cityView);
            
            _cityScenes.SlotSnapshotContainer.AddChild(texture);
            _cityScenes.SlotSnapshotContainer.AddChild(rt);
            Canvas.AddChild(_cityView);
            
            // The background leaves the layout while the snapshot is shown. ReleaseSnapshot adds
            // it back.
            _cityScenes.SlotLayoutView.BackgroundContainer.RemoveChild(_cityScenes.BackgroundView);
            // ReleaseSnapshotEvent runs this action through the holder, restoring the layout and
            // disposing both snapshot nodes.
            return new SnapshotHolder(() =>
            {
                ReleaseSnapshot();
                texture.DisposeIfNotNull();
                rt.DisposeIfNotNull();
            });
        }

        /// <summary>
        /// Clears both snapshot nodes and puts the saved background back into the layout's
        /// background container.
        /// </summary>
        private void ReleaseSnapshot()
        {
            _cityScenes.SlotSnapshotContainer.RemoveAllChildren();
            _cityScenes.SlotLayoutView.BackgroundContainer.AddChild(_cityScenes.BackgroundView);
        }

        /// <summary>
        /// Adds a container under _cityView whose DrawOrder is the integer value of the given
        /// ScenesOrder.
        /// </summary>
        private ContainerNode CreateContainer(ScenesOrder order)
        {
            var result = new ContainerNode(_cityView.Game) {DrawOrder = (int) order};
            _cityView.AddChild(result);
            return result;
        }

        /// <summary>
        /// Registers everything the city's slot data describes. States, framework components, the
        /// component factory array and services are scoped to the "Slot" lifetime scope. Loose
        /// components and views use the container's default lifetime, and every component and view
        /// is ExternallyOwned.
        /// </summary>
        private void RegisterSlotComponentTypes()
        {
            var info = _slotFactory.GetSlotData(_parameters.CityId);

            _container.Update(builder =>
            {
                foreach (var state in info.StatesRegistrationInfo)
                {
                    // Each state type is exposed only as ISlotState, one instance per matching
                    // "Slot" scope.
                    builder.Register(state).As<ISlotState>().InstancePerMatchingLifetimeScope("Slot");
                }

                foreach (var comp in info.FrameworkComponentsInfo)
                {
                    builder.Register(comp.Type).As(GetComponentRegistrationTypes(comp)).InstancePerMatchingLifetimeScope("Slot").ExternallyOwned();
                }

                // Registers an array of factories, one per framework component in
                // FrameworkComponentsInfo order. For components A and B, the array is [() =>
                // Resolve(A), () => Resolve(B)].
                builder
                    .RegisterDelegate(c => info.FrameworkComponentsInfo.Select(i => new Func<FrameworkSlotComponentBase>(() => (FrameworkSlotComponentBase) c.Resolve(i.Type))).ToArray())
                    .InstancePerMatchingLifetimeScope("Slot");

                foreach (var comp in info.LooseComponentsInfo)
                {
                    builder.Register(comp.Type).As(GetComponentRegistrationTypes(comp)).ExternallyOwned();
                }

                foreach (var viewInfo in info.ViewsRegistrationInfo)
                {
                    if (viewInfo.ServiceType == viewInfo.ImplementationType)
                    {
                        // When the service and implementation types are the same, a single AsSelf
                        // registration covers both.
                        builder.Register(viewInfo.ImplementationType).AsSelf().ExternallyOwned();
                    }
                    else
                    {
                        builder.Register(viewInfo.ImplementationType)
                               .AsSelf()
                               .As(viewInfo.ServiceType).ExternallyOwned();
                    }

                    // Each view's own action runs last with the city id and the builder, so it can
                    // add further registrations.
                    viewInfo.RegistrationAction.Invoke(_parameters.CityId, builder);
                }

                foreach (var service in info.ServicesRegistrationInfo)
                {
                    // Each service is exposed under every type in its ServiceTypes list, once per
                    // "Slot" scope.
                    builder.Register(service.ImplementationType).As(service.ServiceTypes.ToArray()).InstancePerMatchingLifetimeScope("Slot");
                }
            });
        }

        /// <summary>
        /// Joins the component's declared registration types with every interface its type
        /// implements, and nothing is removed. For declared IFoo on a type implementing IFoo and
        /// IBar, the result is [IFoo, IFoo, IBar].
        /// </summary>
        private static Type[] GetComponentRegistrationTypes(SlotComponentInfo component)
        {
            var list = new List<Type>();
            list.AddRange(component.GetRegistrationTypes());
            list.AddRange(component.Type.GetTypeInfo().ImplementedInterfaces);

            return list.ToArray();
        }

        /// <summary>
        /// Claims rewards in three passes: the fixed exit events, then every BlitzyTreasure event,
        /// then the rewards listed for SlotMachineSessionEnded.
        /// </summary>
        private void ClaimPendingSlotRewards()
        {
            foreach (var claimRewardEvent in ClaimRewardEventsOnExit)
            {
                _rewardsManager.ClaimAll(claimRewardEvent);
            }

            foreach (var claimRewardEvent in BlitzyTreasureUtils.AllRewardEvents)
            {
                _rewardsManager.ClaimAll(claimRewardEvent);
            }

            var rewards = new List<RewardModel>();

            var allRewards = _rewardsManager.List(RewardEvent.SlotMachineSessionEnded).ToArray();

            // Claim DailyBonusReward only if it was obtained by current machine
            var bonusRewards = allRewards.Where(r => r.Type == RewardType.DailyBonusReward).ToArray();

            // Only the first daily bonus whose city matches is kept. With bonuses for cities 5 and
            // 7 and CityId 7, only city 7's bonus is claimed.
            var bonusReward = bonusRewards.FirstOrDefault(r => r?.Options.CityId == _parameters.CityId);

            if (bonusReward != null)
            {
                rewards.Add(bonusReward);
            }

            // Add other session rewards
            rewards.AddRange(allRewards.Except(bonusRewards));
            // Except removes every daily bonus from the other session rewards and also drops
            // duplicate entries, so only the matching bonus is claimed with them.
            _rewardsManager.ClaimRewards(rewards);
        }
    }
}
