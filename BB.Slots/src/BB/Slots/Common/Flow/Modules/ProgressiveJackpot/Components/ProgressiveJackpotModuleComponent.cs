/*
 * Drives progressive jackpots on the machine when its data model contains the jackpot plugin.
 * While started, it listens to spin start and stop, to jackpot updates and notifications from the
 * API, and to background groups being shown and hidden on the machine scene. A shown group that
 * has a jackpot area gets one widget controller per jackpot, tracked in a list that a hide
 * empties. Updates are stored in the data models holder at once but announced only outside a spin;
 * the spin stop announces the latest one. Wins by other players dispatch a winner event.
 * NotifyJackpotWinnerAsync dispatches one for this player's own win and also shows a popup that
 * can lead to sharing a feed post.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Components.Events;
using BB.Slots.Common.Components.Loose;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Processors;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Services;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
using BB.Slots.Common.Networking.Converters.Jackpots;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.Jackpots;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Components
{
    internal class ProgressiveJackpotModuleComponent : ModuleComponentBase, IProgressiveJackpotNotifier
    {
        private readonly ISlotUserSession _slotUserSession;
        private readonly IProgressiveJackpotApi _progressiveJackpotApi;
        private readonly MachineEventsAggregator _aggregator;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ISlotPopupsFactory _slotPopupsFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IApparatusManager _apparatusManager;
        private readonly GameSession _gameSession;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Widget controllers created for the currently shown background groups;
        /// MachineSceneOnBackgroundGroupHidden removes them all and empties the list.
        /// </summary>
        private readonly List<ProgressiveJackpotWidgetComponent> _widgets;
        
        /// <summary>
        /// True between spin start and spin stop; while it is set, incoming updates are stored but
        /// not announced.
        /// </summary>
        private bool _isSpinning;
        /// <summary>
        /// StartModule and StopModule both check this flag, so subscribing and unsubscribing stay
        /// paired as long as it does not change between the two calls.
        /// </summary>
        private bool _hasJackpotPlugin;

        public ProgressiveJackpotModuleComponent
        (
            IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator,
            ISlotUserSession slotUserSession,
            IProgressiveJackpotApi progressiveJackpotApi,
            MachineEventsAggregator aggregator,
            ISlotScenesProvider slotScenesProvider,
            ISlotPopupsFactory slotPopupsFactory,
            ICreateControllerCommand createControllerCommand,
            ISlotDataModelsHolder dataModelsHolder,
            IFeedpostSharingCommand feedpostSharingCommand,
            IApparatusManager apparatusManager,
            GameSession gameSession,
            AuthenticatedSession authenticatedSession
        )
            : base(flowRegistrator, processorsRegistrator)
        {
            _slotUserSession = slotUserSession;
            _progressiveJackpotApi = progressiveJackpotApi;
            _aggregator = aggregator;
            _slotScenesProvider = slotScenesProvider;
            _slotPopupsFactory = slotPopupsFactory;
            _createControllerCommand = createControllerCommand;
            _dataModelsHolder = dataModelsHolder;
            _feedpostSharingCommand = feedpostSharingCommand;
            _apparatusManager = apparatusManager;
            _gameSession = gameSession;
            _authenticatedSession = authenticatedSession;
            _widgets = new List<ProgressiveJackpotWidgetComponent>();
        }

        protected override void RegisterFlow()
        {
            RegisterNode<ProgressiveJackpotNode, EmptyNodeResult>(ProgressiveJackpotNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<ProgressiveJackpotProcessor>();
        }

        /// <summary>
        /// Announces this player's own jackpot using their profile avatar and name, then shows the
        /// win popup with the amount and whether the session supports sharing. A jackpot feed post
        /// for the mapped city and amount is shared only when the popup completed with
        /// CloseWithShare and the controller is still alive.
        /// </summary>
        public async Task NotifyJackpotWinnerAsync(ProgressiveJackpotWinModel model)
        {
            DispatchDivingEvent(new ShowJackpotWinnerEvent(model.JackpotId, _gameSession.UserProfile.Avatar, _gameSession.UserProfile.UserName));

            var popupOperation = await _slotPopupsFactory.ShowSlotPopupAsync<IProgressiveJackpotWinPopup, ProgressiveJackpotWinPopupResultType>(popup =>
            {
                popup.WithParams(model.JackpotWinningAmount, _authenticatedSession.SupportsSharing);
            });
            
            if (IsControllerAlive && popupOperation.IsCompleted && popupOperation.Result == ProgressiveJackpotWinPopupResultType.CloseWithShare)
            {
                var feedpost = Feedpost.Jackpot(_slotUserSession.MappedCityId, model.JackpotWinningAmount);
                await _feedpostSharingCommand.ExecuteAsync(this, feedpost);
            }
        }

        protected override void InitializeModule()
        {
            base.InitializeModule();
            
            // Checked once with ContainsPlugin; the plugin's jackpots are read later, each time a
            // background group is shown.
            _hasJackpotPlugin = _dataModelsHolder.MachineDataModel.ContainsPlugin<ProgressiveJackpotPluginModel>();
        }
        
        protected override void StartModule()
        {
            if (_hasJackpotPlugin)
            {
                _aggregator.SpinStarted.Subscribe(SpinOnStarted);
                _aggregator.SpinStopped.Subscribe(SpinOnStopped);
                _progressiveJackpotApi.UpdateReceived += UpdateProgressiveOnUpdateReceived;
                _progressiveJackpotApi.NotificationReceived += ProgressiveJackpotOnNotificationReceived;
                _slotScenesProvider.MachineScene.BackgroundGroupShown += MachineSceneOnBackgroundGroupShown;
                _slotScenesProvider.MachineScene.BackgroundGroupHidden += MachineSceneOnBackgroundGroupHidden;
        
                // An apparatus that is already active had its background group shown before these
                // subscriptions existed. This hide-then-show pair replays that: it first removes
                // any tracked widgets, then builds widgets for that group.
                if (_apparatusManager.IsApparatusActive)
                {
                    MachineSceneOnBackgroundGroupHidden(_apparatusManager.ActiveApparatus.BackGroup);
                    MachineSceneOnBackgroundGroupShown(_apparatusManager.ActiveApparatus.BackGroup);
                }
            }
        }

        protected override void StopModule()
        {
            if (_hasJackpotPlugin)
            {
                _aggregator.SpinStarted.Unsubscribe(SpinOnStarted);
                _aggregator.SpinStopped.Unsubscribe(SpinOnStopped);
                _progressiveJackpotApi.UpdateReceived -= UpdateProgressiveOnUpdateReceived;
                _progressiveJackpotApi.NotificationReceived -= ProgressiveJackpotOnNotificationReceived;
                _slotScenesProvider.MachineScene.BackgroundGroupShown -= MachineSceneOnBackgroundGroupShown;
                _slotScenesProvider.MachineScene.BackgroundGroupHidden -= MachineSceneOnBackgroundGroupHidden;
            }
        }

        private void MachineSceneOnBackgroundGroupShown(IBackgroundGroupView backgroundGroup)
        {
            // Widgets are built only when the plugin is present at this moment and the shown group
            // has a jackpot area. Each jackpot model gets its own controller, drawn on the view
            // the group returns for that jackpot id.
            if (_dataModelsHolder.MachineDataModel.TryGetPlugin(out ProgressiveJackpotPluginModel jackpots))
            {
                if (backgroundGroup.HasProgressiveJackpot)
                {
                    foreach (ProgressiveJackpotModel jackpotModel in jackpots.Jackpots)
                    {
                        var parameters = new ProgressiveJackpotWidgetComponent.Parameters
                        {
                            Model = jackpotModel,
                            View = backgroundGroup.ProgressiveJackpot.GetWidget(jackpotModel.JackpotId)
                        };

                        var component = _createControllerCommand.CreateAndAddController<ProgressiveJackpotWidgetComponent, ProgressiveJackpotWidgetComponent.Parameters>
                            (
                                this,
                                parameters,
                                viewContext: ViewContext,
                                canvas: parameters.View.Content
                            );
                        
                        // Tracked so a later hide can remove it; showing another group with no
                        // hide in between adds to the same list.
                        _widgets.Add(component);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every tracked widget controller and empties the list.
        /// </summary>
        private void MachineSceneOnBackgroundGroupHidden(IBackgroundGroupView backgroundGroup)
        {
            // The backgroundGroup argument is not consulted: every tracked widget is removed,
            // whichever group was hidden.
            foreach (ProgressiveJackpotWidgetComponent widget in _widgets)
            {
                RemoveController(widget);
            }

            _widgets.Clear();
        }

        /// <summary>
        /// Passes the holder's stored update back to it and then announces it, so an update that
        /// arrived during the spin and was held back is published once the spin stops.
        /// </summary>
        private void SpinOnStopped()
        {
            _isSpinning = false;
            _dataModelsHolder.SetProgressiveJackpotUpdate(_dataModelsHolder.ProgressiveJackpotUpdate);
            _dataModelsHolder.NotifyProgressiveJackpotUpdated();
        }

        private void SpinOnStarted()
        {
            _isSpinning = true;
        }

        private void ProgressiveJackpotOnNotificationReceived(ProgressiveJackpotNotifyDataModel dataModel)
        {
            var model = ProgressiveJackpotNotificationConverter.ToModel(dataModel);

            // Notifications about this player's own win are not dispatched here;
            // NotifyJackpotWinnerAsync dispatches the own-win event using the local profile.
            if (model.PlayerId != _gameSession.UserProfile.UserId)
            {
                DispatchDivingEvent(new ShowJackpotWinnerEvent(model.JackpotId, model.Avatar, model.PlayerName));
            }
        }

        private void UpdateProgressiveOnUpdateReceived(ProgressiveJackpotUpdateDataModel dataModel)
        {
            ProgressiveJackpotsUpdateModel model = ProgressiveJackpotUpdateConverter.ToModel(dataModel);
            
            // The latest update is always stored, even during a spin, so SpinOnStopped can
            // announce it later; only the announcement waits for the spin to end.
            _dataModelsHolder.SetProgressiveJackpotUpdate(model);

            if (!_isSpinning)
            {
                _dataModelsHolder.NotifyProgressiveJackpotUpdated();
            }
        }
    }
}
