/*
 * Shows the FTUE hints on the top-panel powerup widget: a "sun" highlight and a pointing finger.
 * On start it downloads both images. Only if both arrive while the controller is alive does it
 * place them and subscribe to FTUE info updates and widget clicks. Hints are added only when no
 * level reward is pending, the top panel is expanded, and the relevant FTUE step or sub-step is
 * still available. Showing the finger, or receiving the Hide event, completes the matching
 * tutorial steps, which suppresses the hints later.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.TopPanel.Widgets.Common.Event;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using static BB.UnitOfWork.TransactionsFacade;

namespace BB.Features.Ftue.PowerupStore
{
    class FtuePowerupWidgetController : ControllerBase
    {
        readonly ICreateResourceCommand _createResourceCommand;
        readonly IFtueResourcesPathResolver _pathResolver;
        readonly IFtueInfoFacade _ftueInfoFacade;
        readonly ITutorialFacade _tutorialFacade;
        readonly IFtueInfoCollector _ftueInfoCollector;
        readonly IRewardsManager _rewardsManager;
        readonly IFtueAnalytics _ftueAnalytics;
        readonly IFtuePowerupTriggerResolver _powerupTriggerResolver;
        readonly Func<ContainerNode, IFtuePowerupWidgetComponent> _widgetComponentFactory;

        IFtuePowerupWidgetComponent _widgetComponent;
        IContentView _sun;
        IContentView _finger;
        bool _isTopPanelHidden;

        public FtuePowerupWidgetController(
            ICreateResourceCommand createResourceCommand,
            IFtueResourcesPathResolver pathResolver,
            IFtueInfoFacade ftueInfoFacade,
            ITutorialFacade tutorialFacade,
            IFtueInfoCollector ftueInfoCollector,
            IRewardsManager rewardsManager,
            IFtueAnalytics ftueAnalytics,
            IFtuePowerupTriggerResolver powerupTriggerResolver,
            Func<ContainerNode, IFtuePowerupWidgetComponent> powerupWidgetComponentFactory)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _ftueInfoFacade = ftueInfoFacade;
            _tutorialFacade = tutorialFacade;
            _ftueInfoCollector = ftueInfoCollector;
            _rewardsManager = rewardsManager;
            _ftueAnalytics = ftueAnalytics;
            _powerupTriggerResolver = powerupTriggerResolver;
            _widgetComponentFactory = powerupWidgetComponentFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _widgetComponent = _widgetComponentFactory(Canvas);
        }

        protected override async void OnStart()
        {
            // The token is captured before the await, so the downloads are tied to this start's
            // lifetime.
            var token = StopToken;

            // As the helper's name says, this yields both views together. The check below requires
            // a completed result before either view is used.
            var resourcesResult = await CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_pathResolver.GetPowerupWidgetSunPath(), DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_pathResolver.GetPowerupWidgetFingerPath(), DownloadSettings.Default, token),
                token);
            
            // Both conditions are needed. A load that finishes after the controller stopped must
            // not attach views or subscribe handlers.
            if (resourcesResult.IsCompleted && IsControllerAlive)
            {
                _sun = resourcesResult.Result.Item1;
                _finger = resourcesResult.Result.Item2;
                AddContentIfNeeded();

                _ftueInfoFacade.InfoUpdated += OnInfoUpdated;
                _widgetComponent.Clicked += OnClicked;
            }
        }

        protected override void OnStop()
        {
            _ftueInfoFacade.InfoUpdated -= OnInfoUpdated;
            _widgetComponent.Clicked -= OnClicked;

            RemoveContent();
            ((IDisposable)_sun).DisposeIfNotNull();
            ((IDisposable)_finger).DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            // While the panel is collapsed, the flag keeps info updates and Show events from
            // re-adding content.
            if (e is CollapseWidgetEvent)
            {
                _isTopPanelHidden = true;
                RemoveContent();
            }
            else if (e is ExpandWidgetEvent)
            {
                _isTopPanelHidden = false;
                AddContentIfNeeded();
            }
            else if (e == FtuePowerupWidgetEvent.Show)
            {
                AddContentIfNeeded();
            }
            else if (e == FtuePowerupWidgetEvent.Hide)
            {
                RemoveContent();

                // An explicit Hide counts as the user having seen both hints, so neither is
                // offered again.
                CompleteStep(TutorialStepId.FtuePowerupWidgetSun);
                CompleteStep(TutorialStepId.FtuePowerupWidgetFinger);
            }

            // Every event still reaches the base handler, including the ones handled here.
            return base.HandleEvent(e);
        }

        private void OnInfoUpdated()
        {
            AddContentIfNeeded();
        }

        void AddContentIfNeeded()
        {
            // Any pending level reward suppresses both hints, and this method only adds content,
            // so hints already shown stay in place.
            var hasAvailableRewards = _rewardsManager.List(RewardType.Level).Any();
            if (hasAvailableRewards)
            {
                return;
            }

            if (_sun != null && 
                !_sun.HasParent() &&
                !_isTopPanelHidden && 
                _ftueInfoFacade.IsAnyStepAvailable(
                    FtueTutorialStep.PowerupWidgetByLevel,
                    FtueTutorialStep.PowerupWidgetBySingleDaub,
                    FtueTutorialStep.PowerupWidgetByDoubleDaub))
            {
                _widgetComponent.AddSun(_sun);
            }

            // The finger depends on its sub-step, not on the three steps that gate the sun.
            if (_finger != null &&
                !_finger.HasParent() &&
                !_isTopPanelHidden && 
                _ftueInfoFacade.IsSubStepAvailable(FtueTutorialSubStep.PowerupWidgetFinger))
            {
                var powerupTrigger = _powerupTriggerResolver.GePowerupTrigger();

                // Sent only when the finger is actually attached, because the HasParent check
                // above filters out repeats.
                _ftueAnalytics.SendPowerupStorePointyFingerImpression(powerupTrigger.Name);

                _widgetComponent.AddFinger(_finger);
                // Completing the finger step when it is first shown means it is treated as seen
                // even without a click.
                CompleteStep(TutorialStepId.FtuePowerupWidgetFinger);

                // Only the step matching the resolved trigger is completed. A trigger outside
                // these three completes nothing further.
                if (powerupTrigger == FtuePowerupTrigger.Level)
                {
                    CompleteStep(TutorialStepId.FtueStorePowerupTriggerLevelCompleted);
                }
                else if (powerupTrigger == FtuePowerupTrigger.SingleDaub)
                {
                    CompleteStep(TutorialStepId.FtueStorePowerupTriggerSingleDaubCompleted);
                }
                else if (powerupTrigger == FtuePowerupTrigger.DoubleDaub)
                {
                    CompleteStep(TutorialStepId.FtueStorePowerupTriggerDoubleDaubCompleted);
                }
            }
        }

        void RemoveContent()
        {
            _widgetComponent.RemoveSun(_sun);
            _widgetComponent.RemoveFinger(_finger);
        }

        void CompleteStep(TutorialStepId stepId)
        {
            // The check keeps an already-finished step from being completed a second time.
            if (!_tutorialFacade.IsStepCompleted(stepId))
            {
                _tutorialFacade.CompleteStep(stepId);
            }
        }

        private void OnClicked()
        {
            // A click while an FTUE powerup step is available is reported as a finger click. A
            // click after that is reported as a plain store click only while the sun or finger
            // step remains uncompleted. Once both steps are complete, nothing is sent.
            if (_ftueInfoFacade.IsAnyStepAvailable(
                FtueTutorialStep.PowerupWidgetByLevel,
                FtueTutorialStep.PowerupWidgetBySingleDaub,
                FtueTutorialStep.PowerupWidgetByDoubleDaub))
            {
                _ftueAnalytics.SendPowerupStorePointyFingerClick(_powerupTriggerResolver.GePowerupTrigger().Name);
            }
            else if (!_tutorialFacade.AreStepsCompleted(TutorialStepId.FtuePowerupWidgetSun, TutorialStepId.FtuePowerupWidgetFinger))
            {
                _ftueAnalytics.SendPowerupStoreClick();
            }
        }
    }
}
