/*
 * Drives the mission banner through the mission's three states. OnInitialize starts view creation
 * and builds a countdown on the canvas frame pulse. OnStart then waits for the view, renders it
 * from ChefSession.Mission, hooks the claim and info buttons and raises BannersPanelTabReady.
 * UpdateView is the one place that picks a state: progress, claim, or cool-off. Cool-off starts
 * the countdown, whose ticks update the timer and whose stop re-renders the banner with animation.
 * Claiming runs the collect command under a spinner overlay and stores the returned mission in the
 * session. When the new mission is in progress, a fly animation plays before the animated refresh.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.Utils.NodeUtils;
using static BB.MonosyneExt.Utils.StateUtils;
using static Core.OperationResult;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    internal class ChefMissionBannerController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IBannerViewsFactory _viewsFactory;
        private readonly IRequestChefCollectMissionRewardsCommand _collectMissionRewardsCommand;
        private readonly IShowMissionRulesPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;

        private Task _createViewTask;
        private IChefMissionBannerView _view;
        /// <summary>
        /// Lives from OnInitialize to OnDispose; its handlers are attached only while the cool-off
        /// state is shown.
        /// </summary>
        private Countdown _coolOffCountdown;

        public ChefMissionBannerController(ChefSession chefSession, ChefEventAggregator eventAggregator, IBannerViewsFactory viewsFactory, IRequestChefCollectMissionRewardsCommand collectMissionRewardsCommand, IShowMissionRulesPopupCommand showPopupCommand, IOverlayFactory overlayFactory, IChefAnalytics chefAnalytics, IChefMainPagePlaceholderProvider placeholderProvider)
        {
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _viewsFactory = viewsFactory;
            _collectMissionRewardsCommand = collectMissionRewardsCommand;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _chefAnalytics = chefAnalytics;
            _placeholderProvider = placeholderProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _createViewTask = CreateAndAddViewAsync();
            // Ticks with the canvas frame pulse, so timer updates follow rendered frames.
            _coolOffCountdown = new Countdown(Canvas.GetFramePulse());
        }
        
        protected override async void OnStart()
        {
            await _createViewTask;
            // The ready event is not raised if the view is missing or the controller was stopped
            // while creating it.
            if (StopToken.IsCancellationRequested || _view == null)
            {
                return;
            }

            UpdateView();
            
            _view.CollectRewardsClicked += OnCollectRewardsClicked;
            _view.InfoButtonClicked += OnInfoButtonClicked;
            
            _eventAggregator.BannersPanelTabReady.Raise();
        }

        protected override void OnStop()
        {
            // Handlers are removed before Stop is called, so any Stopped notification that Stop
            // raises does not re-render the view.
            UnsubscribeFromCountdownEvents();
            
            if (_view != null)
            {
                _view.CollectRewardsClicked -= OnCollectRewardsClicked;
                _view.InfoButtonClicked -= OnInfoButtonClicked;
            }
            
            _coolOffCountdown.Stop();
        }
        
        protected override void OnDispose()
        {
            _view?.RemoveFromParent();            
            _coolOffCountdown.Dispose();
        }
        
        private async Task CreateAndAddViewAsync()
        {
            OperationResult<IChefMissionBannerView> operation = await _viewsFactory.CreateChefMissionBannerViewAsync(DisposeToken);
            
            if (!operation.IsCompleted)
            {
                return;
            }

            // Disposal during creation means OnDispose found no view, so the new view is released
            // here rather than added.
            if (State == ControllerState.Disposed)
            {
                operation.Result.Dispose();
                return;
            }

            _view = operation.Result;
            Canvas.AddChild(_view);
        }

        private void UpdateView(bool withAnimation = false)
        {
            // Clearing handlers first keeps at most one subscription, since each entry into
            // cool-off adds them again. For example, cool-off, then claim, then cool-off would
            // otherwise run OnCountdownUpdated twice per tick.
            UnsubscribeFromCountdownEvents();
            
            // A state outside these three leaves the view as it was, with the countdown handlers
            // removed.
            switch (_chefSession.Mission.State)
            {
                case ChefMissionState.InProgress:
                    ShowProgressState(withAnimation);
                    break;
                case ChefMissionState.CoolOff:
                    ShowCoolOffState();
                    break;
                case ChefMissionState.Completed:
                    ShowCompletedState();
                    break;
            }
        }

        private void ShowProgressState(bool withAnimation)
        {
            ChefMissionModel mission = _chefSession.Mission;
            _view.SetupCoolOffBenefit(mission.IsCoolOffBenefitActive, mission.MissionNumber, _chefSession.UserTier.Id);
            
            if (withAnimation)
            {
                _view.AnimateProgressState(mission.CurrentBingoCount, mission.TotalBingoCount);
            }
            else
            {
                _view.ShowProgressState(mission.CurrentBingoCount, mission.TotalBingoCount);
            }
            
            // The session flag is set before the tooltip is shown, so it appears once per session
            // even though this runs on every refresh.
            if (mission.IsAlmostCompleted && !_chefSession.MissionAlmostCompletedTooltipIsShown)
            {
                _chefSession.MissionAlmostCompletedTooltipIsShown = true;
                _view.ShowAlmostCompletedTooltip();
            }
        }

        private void ShowCoolOffState()
        {
            ChefMissionModel mission = _chefSession.Mission;
            
            _view.ShowCoolOffState();
            SubscribeToCountdownEvents();
            // Counts down to NextMissionStartTime; when it ends, OnCountdownStopped refreshes the
            // banner with animation.
            _coolOffCountdown.Start(mission.NextMissionStartTime);
        }

        private void ShowCompletedState()
        {
            _view.ShowClaimState();
        }

        private async void OnCollectRewardsClicked()
        {
            // Declared outside the using blocks so it can be read after both the child context and
            // the overlay are disposed.
            IOperationResult<ChefCollectMissionRewardsResult> result;

            // The spinner overlay lives only for the command call and is removed before any view
            // update or animation.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                _chefAnalytics.SendClaimMissionRewardsButtonClicked(_chefSession.Id);
                result = await _collectMissionRewardsCommand.ExecuteAsync(
                    _chefSession.Id,
                    ChefCollectMissionRewardsSource.FeatureArea,
                    this, childViewContext, Canvas, StopToken
                );
            }
            
            // IsControllerAlive guards against the await: a controller stopped or disposed
            // meanwhile leaves the session and view untouched, and a failed command changes
            // nothing either.
            if (IsControllerAlive && result.IsCompleted)
            {
                _chefSession.Mission = result.Result.Mission;
                
                // Only a mission that is in progress again gets the benefit fly animation and the
                // animated progress transition; any other state refreshes without animation.
                if (_chefSession.Mission.State == ChefMissionState.InProgress)
                {
                    await AnimateCoolOffBenefitAsync();
                    
                    // The animation awaited above can outlast the controller, so liveness is
                    // checked again before the view is touched.
                    if (IsControllerDead)
                    {
                        return;
                    }
                    
                    UpdateView(true);
                }
                else
                {
                    UpdateView();
                }
            }
        }

        private async Task AnimateCoolOffBenefitAsync()
        {
            // Clipping is switched off for the fly animation and switched back on after the
            // overlay is gone.
            _eventAggregator.SwitchBannersPanelClippingRequested.Raise(false);
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                _view.SetupCoolOffBenefit(true, _chefSession.Mission.MissionNumber, _chefSession.UserTier.Id);
                // The badge flies from the tiers button placeholder's world position; the view
                // converts that position into its own local space.
                Vector2D missionBannerContainerAddress = _placeholderProvider.TiersButtonPlaceholder.TransformModel.WorldTransform.Position;
                await _view.ShowFlyAnimationAsync(missionBannerContainerAddress).WithFastCancellationSafe(StopToken);
            }
            _eventAggregator.SwitchBannersPanelClippingRequested.Raise(true);
        }

        private async void OnInfoButtonClicked()
        {
            // The overlay stays up until the rules popup command finishes.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                _chefAnalytics.SendMissionInfoButtonClicked(_chefSession.Id);
                await _showPopupCommand.ExecuteAsync(childViewContext, StopToken);
            }
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            _view.SetCoolOffTimer(timeSpan);
        }

        private void OnCountdownStopped(TimeSpan _)
        {
            // Re-renders with animation from whatever mission the session holds when the countdown
            // ends.
            UpdateView(true);
        }

        private void SubscribeToCountdownEvents()
        {
            _coolOffCountdown.Updated += OnCountdownUpdated;
            _coolOffCountdown.Stopped += OnCountdownStopped;
        }
        
        private void UnsubscribeFromCountdownEvents()
        {
            _coolOffCountdown.Updated -= OnCountdownUpdated;
            _coolOffCountdown.Stopped -= OnCountdownStopped;
        }
    }
}
