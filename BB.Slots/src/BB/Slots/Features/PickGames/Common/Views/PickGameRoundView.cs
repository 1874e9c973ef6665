/*
 * Drives one pick game round's scene by posting named control events to the round container. It
 * also posts copies through a root event sender. The constructor gathers event executors from
 * nested "ctrl" and "rnd" nodes, and every posted event runs through them. WithModel must come
 * first: it sets Model, builds and enables one button view per item, and bundles them. The intro,
 * play, outro and state methods derive event names from the game state, then send each as a common
 * event, a round-specific event and a root-specific event in parallel. Widgets update with
 * animation only while picking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal class PickGameRoundView : IPickGameRoundView
    {
        protected readonly IEventSender RootEventSender;
        protected readonly List<AbstractEventExecutor> Executors;

        public PickGameRoundView(
            ControlNode container, 
            IEventSender rootEventSender, 
            IPickGameNodesProvider nodesProvider, 
            IPickGameWidgetsProvider widgetsProvider)
        {
            RootEventSender = rootEventSender;
            NodesProvider = nodesProvider;
            WidgetsProvider = widgetsProvider;
            Container = container;
            
            
            // Nested nodes are grouped by postfix. "ctrl" nodes yield control executors and "rnd"
            // nodes yield random executors.
            var nested = container.GetNodesWithPostfixes("ctrl", "rnd");
            Executors = new List<AbstractEventExecutor>();

            var controlNodeExecutors = nested["ctrl"]
                .AppendControlEventExecutors();
            Executors.AddRange(controlNodeExecutors);

            var randomNodeExecutors = nested["rnd"]
                .AppendRandomEventExecutors();
            Executors.AddRange(randomNodeExecutors);
        }

        public PickGameRoundModel Model { get; protected set; }

        public ControlNode Container { get; }

        public IPickButtonView[] Buttons { get; protected set; }

        public IPickGameNodesProvider NodesProvider { get; }
        
        public IPickGameWidgetsProvider WidgetsProvider { get; }
        
        public PickGameRoundButtonsBundle ButtonsBundle { get; protected set; }

        public virtual IPickGameRoundView WithModel(PickGameRoundModel model)
        {
            Model = model;
            Buttons = new IPickButtonView[model.ItemsCount];
            for (int i = 0; i < model.ItemsCount; i++)
            {
                var itemIndex = i;
                IPickButtonView buttonView = CreateButtonView(itemIndex);
                Buttons[i] = buttonView;
                // Buttons are enabled as soon as they are created, so they take clicks once
                // WithModel returns.
                buttonView.Enable();
            }

            ButtonsBundle = new PickGameRoundButtonsBundle(Container.Game, Buttons);

            return this;
        }

        public virtual Task SendSpecificEventAsync(string eventName)
        {
            // Specific events carry the name transformed by GetRoundEventName, while common events
            // carry it unchanged.
            var @event = new ControlEvent("RoundEventSpecific", eventName.GetRoundEventName());
            return Container.PostControlEventAsync(Executors, @event, Container.FramePulse);
        }
        
        public virtual Task SendCommonEventAsync(string eventName)
        {
            var @event = new ControlEvent("RoundEventCommon", eventName);
            return Container.PostControlEventAsync(Executors, @event, Container.FramePulse);
        }

        public virtual Task ShowIntroAsync()
        {
            // The event name differs between a fresh start and a restore, through IsRestore.
            string baseEventName = CommonEventNames.GetFlowDefinedEventName(
                "intro", Model.InitialState.IsRestore
            );

            return Task.WhenAll(
                SendCommonEventAsync(baseEventName),
                SendSpecificDualEventAsync(baseEventName));
        }

        public virtual Task StartPlayingAsync()
        {
            string baseEventName = CommonEventNames.GetFlowDefinedEventName(
                "play", Model.InitialState.IsRestore
            );

            return Task.WhenAll(
                SendCommonEventAsync(baseEventName),
                SendSpecificDualEventAsync(baseEventName));
        }

        public virtual Task ShowOutroAsync(bool canShare)
        {
            // The outro is chosen by the result of the last playable pick and by whether sharing
            // is possible.
            string eventName = CommonEventNames.GetSharingDefinedOutroEventName(
                Model.LastPlayablePick.AfterPickDelta.Result, canShare);

            return Task.WhenAll(
                SendCommonEventAsync(eventName),
                SendSpecificDualEventAsync(eventName));
        }

        public virtual Task SetStateAsync(GameStateModel state)
        {
            var tasks = new List<Task>();
            if (state.IsRestore)
            {
                // On restore, each distinct action among the current round's picks is replayed
                // once. Picks with actions A, A, B trigger A and B.
                var actionsToPlay = state.CurrentRoundPicks
                    .Select(p => p.Action)
                    .Distinct();
                foreach (var action in actionsToPlay)
                {
                    tasks.Add(PerformActionAsync(state, action));
                }
            }
            else if (state.Milestone == PickMilestone.Picked)
            {
                var lastPickItem = state.LastPick;
                tasks.Add(PerformActionAsync(state, lastPickItem.Action));
            }

            return Task.WhenAll(tasks);
        }

        public virtual Task UpdateWidgetsAsync(GameStateModel state)
        {
            var tasks = new List<Task>();

            // Animated updates return tasks to await. Otherwise values are set instantly, as when
            // restoring into a settled state.
            bool animated = state.Milestone == PickMilestone.Picked || state.Milestone == PickMilestone.Picking;

            var picksLeftWidget = WidgetsProvider.GetPicksLeftWidget(Model.Index);
            if (animated)
            {
                tasks.Add(picksLeftWidget.UpdateValueAsync(state.PicksLeft));
            }
            else
            {
                picksLeftWidget.SetValue(state.PicksLeft);
            }

            var totalWinWidget = WidgetsProvider.GetTotalWinWidget(Model.Index);
            // Only Coins rewards count toward the total win shown.
            int lastWin = state.GetTotalWin(PickGameRewardType.Coins);
            if (animated)
            {
                tasks.Add(totalWinWidget.UpdateValueAsync(lastWin));
            }
            else
            {
                totalWinWidget.SetValue(lastWin);
            }
            
            return Task.WhenAll(tasks);
        }

        protected virtual Task PerformActionAsync(GameStateModel state, PickAction action)
        {
            // The per-round counter for this action selects the indexed event name, so repeat
            // occurrences can play distinct effects.
            int actionIndex = state.GetRoundActionCounter(action);

            if (PickActionEventsMapping.Mapping.TryGetValue(action, out string commonEventName))
            {
                var commonId = CommonEventNames.GetFlowDefinedEventName(commonEventName, state.IsRestore);
                var specificId = CommonEventNames.GetFlowDefinedEventName(
                    commonEventName.GetIndexedEventName(actionIndex), state.IsRestore);

                // Both the generic and the indexed name go out through the root and the round.
                return Task.WhenAll(
                    SendSpecificDualEventAsync(commonId),
                    SendSpecificDualEventAsync(specificId));
            }

            // Actions with no mapping play nothing.
            return Core.Utils.TaskUtils.CompletedTask;
        }

        /// <summary>
        /// The event is sent to the root sender and to this round's container at the same time.
        /// </summary>
        public Task SendSpecificDualEventAsync(string eventName)
        {
            return Task.WhenAll(
                RootEventSender.SendSpecificEventAsync(eventName),
                SendSpecificEventAsync(eventName));
        }

        protected virtual IPickButtonView CreateButtonView(int index)
        {
            return new PickButtonView(NodesProvider.GetButtonForRound(Model.Index, index));
        }

        public virtual void Dispose()
        {
            // The bundle is null until WithModel runs, so it is disposed only if present.
            ButtonsBundle.DisposeIfNotNull();
        }
    }
}
