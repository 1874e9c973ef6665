/*
 * Drives the locked-BonusRooms tooltip on the expanded featured dock. On start it builds the
 * tab-locked tooltip asynchronously, and from then on dock events steer it. A shown event creates
 * the dock component from the canvas and tries to show the tooltip, a tab activation tries again
 * for the new tab, and a hiding event hides it. Showing needs both the tooltip and the component,
 * and stopping disposes the tooltip.
 */
using System;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Events;
using BB.Features.GradualUnlock.Analytics;
using BB.Features.GradualUnlock.FeaturedDocks.Views;
using BB.Features.GradualUnlock.Model;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocksBonusTabLockedController : ControllerBase
    {
        private readonly IGradualUnlockFeaturedDocksTooltipsFactory _factory;
        private readonly IFeaturedDocksSettings _featuredDocksSettings;
        private readonly Func<ContainerNode, IExpandedFeaturedDockComponent> _expandedFeaturedDockComponentFactory;
        private readonly IGradualUnlockAnalytics _analytics;
        
        /// <summary>
        /// Both stay null until their creators run: the tooltip after OnStart's await completes,
        /// and the component at the first shown event.
        /// </summary>
        private ITabLockedTooltip _tooltip;
        private IExpandedFeaturedDockComponent _expandedFeaturedDockComponent;

        public GradualUnlockFeaturedDocksBonusTabLockedController(
            IGradualUnlockFeaturedDocksTooltipsFactory factory,
            IFeaturedDocksSettings featuredDocksSettings,
            Func<ContainerNode, IExpandedFeaturedDockComponent> expandedFeaturedDockComponentFactory,
            IGradualUnlockAnalytics analytics)
        {
            _factory = factory;
            _featuredDocksSettings = featuredDocksSettings;
            _expandedFeaturedDockComponentFactory = expandedFeaturedDockComponentFactory;
            _analytics = analytics;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        /// <summary>
        /// This is async void, so the tooltip may arrive after events have begun; events handled
        /// before then find it null and do nothing. If creation was cancelled or the controller
        /// died in the meantime, any completed result is disposed instead of kept.
        /// </summary>
        protected override async void OnStart()
        {
            var resultOperation = await _factory.CreateTabLockedTooltipAsync(GradualUnlockFeature.BonusRooms, StopToken);
            if (resultOperation.IsCancelled || IsControllerDead)
            {
                resultOperation.DisposeIfCompleted();
                return;
            }

            _tooltip = resultOperation.Result;
        }

        /// <summary>
        /// Disposes the tooltip only if it was created.
        /// </summary>
        protected override void OnStop()
        {
            _tooltip.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
            
        }
        
        /// <summary>
        /// Returns true for the three dock events handled here and passes every other event to the
        /// base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case ExpandedFeaturedDockHidingEvent _:
                    HideTooltip();
                    return true;
                
                case ExpandedFeaturedDockShownEvent expandedFeaturedDockShown:
                    // The component is rebuilt from Canvas on each shown event, before the tooltip
                    // is placed.
                    CreateComponent();
                    TryShowTooltip(expandedFeaturedDockShown.TabId);
                    return true;
                
                case TabActivatedEvent tabActivatedEvent:
                    TryShowTooltip(tabActivatedEvent.TabId);
                    return true;
                
                default:
                    return base.HandleEvent(e);
            }
        }

        private void HideTooltip()
        {
            _tooltip?.Hide();
        }

        /// <summary>
        /// Example: with BonusTabId 3, tab 3 sends the locked-icon click, shows the tooltip at the
        /// component's locked-bonus placeholder, then sends the impression; any other tab hides the
        /// tooltip. Nothing happens until both the tooltip and the component exist.
        /// </summary>
        private void TryShowTooltip(int tabId)
        {
            if (_tooltip == null || _expandedFeaturedDockComponent == null)
            {
                return;
            }
            
            if (tabId == _featuredDocksSettings.BonusTabId)
            {
                _analytics.SendBonusRoomsLockedIconClick();
                _tooltip.ShowTooltip(_expandedFeaturedDockComponent.LockedBonusTabTooltipPlaceholder);
                _analytics.SendBonusRoomsUnlockingInfoTooltipImpression();
            }
            else
            {
                _tooltip.Hide();
            }
        }

        private void CreateComponent()
        {
            _expandedFeaturedDockComponent = _expandedFeaturedDockComponentFactory(Canvas);
        }
    }
}
