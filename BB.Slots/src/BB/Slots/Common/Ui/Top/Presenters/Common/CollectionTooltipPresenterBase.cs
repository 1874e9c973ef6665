/*
 * Abstract base for the collections tooltip panel. It keeps the last applied tooltip state, and
 * UpdateTooltipState is the single gate that shows or hides the panel. That method ignores a state
 * equal to the current one, calls the derived ShowPanel or HidePanel, stores the new state and
 * raises CollectionsStateChanged. Show requests come from OpenCollections and from the top UI
 * state. Hide requests come from a click anywhere, from selecting an item, which then opens its
 * description, and from the auto-hide timer. Protected hooks for derived panel states raise
 * CollectionsShown and CollectionsHidden, arm the click-anywhere node, and start or stop the
 * auto-hide timer.
 */
using System;
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.Features.User.Inventory.Collections;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Top.States;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.Common
{
    internal abstract class CollectionTooltipPresenterBase : ITopUiPresenter
    {
        /// <summary>
        /// Length of the empty interval that StaticStateOnEntered waits before hiding the panel.
        /// </summary>
        protected const int HideDelay = 5000;

        protected readonly ControlNode Panel;
        protected readonly ISlotStateProvider SlotStateProvider;
        private readonly ClickAnywhereNode _clickAnywhereNode;
        private readonly MachineEventsAggregator _aggregator;
        private readonly ICollectionsEventProducer _eventProducer;
        private readonly ICollectionDescriptionFactory _descriptionsFactory;
        private readonly SelectableCollectionItemsPanel _collectionItemsPanel;

        /// <summary>
        /// The running auto-hide sequence, if any. It is replaced on each StaticStateOnEntered and
        /// stopped by the hide and static hooks.
        /// </summary>
        protected ActionActivator Activator;

        /// <summary>
        /// The last applied state, compared with Equals in UpdateTooltipState to skip repeated
        /// requests.
        /// </summary>
        private TooltipPresenterState _currentState;

        protected abstract void ShowPanel();
        protected abstract void HidePanel();

        protected CollectionTooltipPresenterBase(ControlNode panel,
            ClickAnywhereNode clickAnywhereNode,
            IRewardViewFactory rewardViewFactory,
            ISlotUserSession slotSession,
            ISlotStateProvider slotStateProvider,
            MachineEventsAggregator aggregator,
            ICollectionsEventProducer eventProducer,
            ICollectionDescriptionFactory descriptionsFactory)
        {
            // Starts hidden, so a later hidden request that compares equal does nothing.
            _currentState = new TooltipPresenterState(false)
            {
                IsVisible = false
            };
            Panel = panel;
            _clickAnywhereNode = clickAnywhereNode;
            SlotStateProvider = slotStateProvider;
            _aggregator = aggregator;
            _eventProducer = eventProducer;
            _descriptionsFactory = descriptionsFactory;

            _collectionItemsPanel = new SelectableCollectionItemsPanel(Panel, rewardViewFactory);
            _collectionItemsPanel.ItemSelected += ShowDescription;
            // The panel is filled once from the session's collection items. Later additions only
            // uncover items.
            _collectionItemsPanel.AssignCollection(slotSession.Collection.Items);

            _aggregator.OpenCollections.Subscribe(ShowCollectionPanel);
            _eventProducer.Added += UpdatePanel;
        }

        protected virtual void UpdatePanel(CollectionItem item)
        {
            // Only the newly added item is uncovered, not the whole panel.
            _collectionItemsPanel.UncoverItems(new[] { item.Id });
        }

        private void SubscribeClickAnywhere()
        {
            _clickAnywhereNode.Clicked += OnClickedAnywhere;
            // The node is active only while the handler is attached, so a click anywhere is caught
            // only while the tooltip is shown.
            _clickAnywhereNode.Active = true;
        }

        private void UnsubscribeClickAnywhere()
        {
            _clickAnywhereNode.Clicked -= OnClickedAnywhere;
            _clickAnywhereNode.Active = false;
        }

        private void OnClickedAnywhere()
        {
            // Detached first, so a single click hides the panel only once.
            UnsubscribeClickAnywhere();
            UpdateTooltipState(new TooltipPresenterState(false)
            {
                IsVisible = false
            });
        }

        private async void ShowDescription(CollectionItem item)
        {
            // The tooltip is hidden before the description is awaited, so the two do not show at
            // the same time.
            UpdateTooltipState(new TooltipPresenterState(false)
            {
                IsVisible = false
            });
            await _descriptionsFactory.ShowCollectionDescriptionAsync(item);
        }

        protected void DefaultStateOnEntered()
        {
            _aggregator.CollectionsHidden.Raise();
        }

        protected void ShowStateOnEntering()
        {
            SubscribeClickAnywhere();
            // Sets the state directly instead of going through UpdateTooltipState. This calls
            // neither ShowPanel nor CollectionsStateChanged, and a later visible request that
            // compares equal is skipped.
            _currentState = new TooltipPresenterState(false)
            {
                IsVisible = true
            };
            _aggregator.CollectionsShown.Raise();
        }

        protected void HideStateOnEntered()
        {
            // Stops any pending auto-hide, so a panel that is already hidden is not hidden again
            // by the timer.
            Activator?.Stop();
            _currentState = new TooltipPresenterState(false)
            {
                IsVisible = false
            };
        }

        private void ShowCollectionPanel()
        {
            UpdateTooltipState(new TooltipPresenterState(false)
            {
                IsVisible = true
            });
        }

        public void UpdateState(TopUiState state)
        {
            UpdateTooltipState(state.CollectionToolipState);
        }

        /// <summary>
        /// Example: while hidden, a visible state calls ShowPanel, stores the state and raises the
        /// event once; sending it again changes nothing.
        /// </summary>
        protected void UpdateTooltipState(TooltipPresenterState state)
        {
            if (state.Equals(_currentState))
            {
                return;
            }

            if (state.IsVisible)
            {
                ShowPanel();
            }
            else
            {
                HidePanel();
            }

            _currentState = state;
            // Raised only for real changes, after _currentState is updated.
            _aggregator.CollectionsStateChanged.Raise(_currentState);
        }

        public virtual void Adjust()
        {

        }

        public virtual void Dispose()
        {
            // Also deactivates the click-anywhere node, whether or not the panel was shown.
            UnsubscribeClickAnywhere();
            _collectionItemsPanel.ItemSelected -= ShowDescription;
            _aggregator.OpenCollections.Unsubscribe(ShowCollectionPanel);
            _eventProducer.Added -= UpdatePanel;
        }

        protected void StaticStateOnEntered()
        {
            // Any previous timer is stopped, so only one auto-hide sequence runs at a time. The
            // new sequence waits HideDelay and then requests a hidden state through the normal
            // gate.
            Activator?.Stop();
            Activator = new ActionActivator(Panel.GetFramePulse(),
                null);
            var sqInterval = new SequenceInterval(new EmptyIntervalAction(HideDelay),
                new FuncIntervalAction(() => UpdateTooltipState(new TooltipPresenterState(false)
                {
                    IsVisible = false
                })));

            Activator.Action = sqInterval;
            Activator.Start();
        }
    }
}
