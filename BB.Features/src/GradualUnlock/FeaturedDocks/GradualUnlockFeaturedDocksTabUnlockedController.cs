/*
 * Shows a one-time tooltip over the expanded featured dock when the bonus or seasonal tab is
 * selected and that feature is no longer locked. The matching tutorial step is marked complete
 * once the dock reports it finished. OnStart loads the tooltip asynchronously, so dock and tab
 * events can arrive first. HandleEvent records the last tab id and whether the dock is open, and
 * TryShowTooltip replays that state once the tooltip exists. Shown tooltips stay as flags in
 * _stepsStates until OnExpandedFeaturedDockCompleted turns them into completed steps and clears
 * them.
 */
using System;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Events;
using BB.Features.GradualUnlock.FeaturedDocks.Views;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocksTabUnlockedController : ControllerBase
    {
        private readonly IGradualUnlockFeaturedDocksTooltipsFactory _factory;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly IGradualUnlockRepository _gradualUnlockRepository;
        private readonly IFeaturedDocksSettings _featuredDocksSettings;
        private readonly Func<ContainerNode, IExpandedFeaturedDockComponent> _expandedFeaturedDockComponentFactory;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        /// <summary>
        /// Null until OnStart finishes loading. HideTooltip, TryShowTooltip and OnStop each guard
        /// against that.
        /// </summary>
        private ITabUnlockedTooltip _tooltip;
        private IExpandedFeaturedDockComponent _expandedFeaturedDockComponent;
        /// <summary>
        /// Bit flags of the tooltips shown since the last completion. They are combined with |= so
        /// both can be pending at once.
        /// </summary>
        private GradualUnlockFeaturedDockStepsStates _stepsStates;
        /// <summary>
        /// Kept together with _lastTabId so events that arrive before the tooltip loads can be
        /// replayed in OnStart.
        /// </summary>
        private bool _expandedFeaturedDockShown;
        private int _lastTabId;

        public GradualUnlockFeaturedDocksTabUnlockedController(IGradualUnlockFeaturedDocksTooltipsFactory factory,
            ITutorialFacade tutorialFacade, IGradualUnlockRepository gradualUnlockRepository,
            IFeaturedDocksSettings featuredDocksSettings,
            Func<ContainerNode, IExpandedFeaturedDockComponent> expandedFeaturedDockComponentFactory,
            FeaturedDockEventAggregator featuredDockEventAggregator)
        {
            _tutorialFacade = tutorialFacade;
            _factory = factory;
            _gradualUnlockRepository = gradualUnlockRepository;
            _featuredDocksSettings = featuredDocksSettings;
            _expandedFeaturedDockComponentFactory = expandedFeaturedDockComponentFactory;
            _featuredDockEventAggregator = featuredDockEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var tooltipResult = await _factory.CreateTabUnlockedTooltipAsync(StopToken);
            // Gives up if loading was cancelled or the controller died while awaiting. A tooltip
            // that loaded anyway is released through DisposeIfCompleted.
            if (tooltipResult.IsCancelled || IsControllerDead)
            {
                tooltipResult.DisposeIfCompleted();
                return;
            }

            _tooltip = tooltipResult.Result;
            _expandedFeaturedDockComponent = _expandedFeaturedDockComponentFactory(Canvas);

            // Subscribed only after the tooltip exists; OnStop unsubscribes.
            _featuredDockEventAggregator.ExpandedFeaturedDockCompleted.Subscribe(OnExpandedFeaturedDockCompleted);

            // Replays a dock-shown event that arrived while the tooltip was still loading, using
            // the tab id TryShowTooltip stored.
            if (_expandedFeaturedDockShown)
            {
                TryShowTooltip(_lastTabId);
            }
        }

        protected override void OnStop()
        {
            _tooltip.DisposeIfNotNull();
            _featuredDockEventAggregator.ExpandedFeaturedDockCompleted.Unsubscribe(OnExpandedFeaturedDockCompleted);
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case ExpandedFeaturedDockHidingEvent _:
                    // The flag is cleared so later tab activations do not show the tooltip while
                    // the dock is closed.
                    _expandedFeaturedDockShown = false;
                    HideTooltip();
                    break;
                case ExpandedFeaturedDockShownEvent expandedFeaturedDockShownEvent:
                    _expandedFeaturedDockShown = true;
                    TryShowTooltip(expandedFeaturedDockShownEvent.TabId);
                    break;
                case TabActivatedEvent tabActivatedEvent:
                    // TryShowTooltip itself ignores this unless the dock is open.
                    TryShowTooltip(tabActivatedEvent.TabId);
                    break;
                default:
                    // Unhandled events go to the base class; the cases above report the event as
                    // handled by returning true.
                    return base.HandleEvent(e);
            }

            return true;
        }

        private void OnExpandedFeaturedDockCompleted()
        {
            // Each flagged step is completed here. For example, showing bonus and then seasonal
            // sets both flags, so both steps complete. After that, IsTooltipAvailable stops either
            // tooltip from showing again.
            if (_stepsStates.HasFlag(GradualUnlockFeaturedDockStepsStates.BonusTabUnlockedTooltip))
            {
                _tutorialFacade.CompleteStep(TutorialStepId.BonusTabUnlockedTooltip);
            }

            if (_stepsStates.HasFlag(GradualUnlockFeaturedDockStepsStates.SeasonalTabUnlockedTooltip))
            {
                _tutorialFacade.CompleteStep(TutorialStepId.SeasonalTabUnlockedTooltip);
            }

            _stepsStates = GradualUnlockFeaturedDockStepsStates.Undefined;
        }

        private void HideTooltip()
        {
            _tooltip?.Hide();
        }

        private void TryShowTooltip(int tabId)
        {
            // Stored before the guard so the tab id survives until the tooltip is ready and the
            // dock is open.
            _lastTabId = tabId;
            
            if (_tooltip == null || !_expandedFeaturedDockShown)
            {
                return;
            }

            // Bonus is checked before seasonal. Any other tab, or a tab whose step is done or
            // whose feature is still locked, hides the tooltip.
            if (tabId == _featuredDocksSettings.BonusTabId &&
                IsTooltipAvailable(TutorialStepId.BonusTabUnlockedTooltip, GradualUnlockFeature.BonusRooms))
            {
                _tooltip.ShowBonusRooms(_expandedFeaturedDockComponent.UnlockedTabTooltipPlaceholder);
                _stepsStates |= GradualUnlockFeaturedDockStepsStates.BonusTabUnlockedTooltip;
            }
            else if (tabId == _featuredDocksSettings.SeasonalTabId &&
                     IsTooltipAvailable(TutorialStepId.SeasonalTabUnlockedTooltip, GradualUnlockFeature.SeasonalRooms))
            {
                _tooltip.ShowSeasonalRooms(_expandedFeaturedDockComponent.UnlockedTabTooltipPlaceholder);
                _stepsStates |= GradualUnlockFeaturedDockStepsStates.SeasonalTabUnlockedTooltip;
            }
            else
            {
                _tooltip.Hide();
            }
        }

        private bool IsTooltipAvailable(TutorialStepId stepId, GradualUnlockFeature feature)
        {
            // True only when the tutorial step is not done and the repository holds a model for
            // the feature whose state is not Locked. A missing model counts as unavailable.
            return !_tutorialFacade.IsStepCompleted(stepId) &&
                   _gradualUnlockRepository.TryGet(feature, out var model) &&
                   model.State != GradualUnlockState.Locked;
        }
    }
}
