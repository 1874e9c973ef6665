/*
 * Child controller that shows the expired daub alert tooltip. Between start and stop it listens to
 * the boost tooltip manager. When the first expiry is reported, it loads the tooltip resource,
 * shows it on the controller's canvas, marks the tutorial step completed, waits for the tooltip to
 * be hidden, and then completes with Unit.Nothing. Widget collapse and expand events pause and
 * resume the manager, so expiries are not acted on while the widget is collapsed.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.BoostTooltip.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne;
using System;
using BB.Features.TopPanel.Widgets.Common.Event;
using BB.Utils;
using Core;

namespace BB.Features.Ftue.BoostTooltip
{
    public class FtueBoostWidgetTooltipController : ControllerWithResultBase
    {
        private readonly IFtueBoostTooltipManager _ftueBoostTooltipManager;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IFtueResourcesPathResolver _ftuePathResolver;
        private readonly ITutorialFacade _tutorialFacade;

        public FtueBoostWidgetTooltipController(
            IFtueBoostTooltipManager ftueBoostTooltipManager,
            ICreateResourceCommand createResourceCommand,
            IFtueResourcesPathResolver ftuePathResolver,
            ITutorialFacade tutorialFacade)
        {
            _ftueBoostTooltipManager = ftueBoostTooltipManager;
            _createResourceCommand = createResourceCommand;
            _ftuePathResolver = ftuePathResolver;
            _tutorialFacade = tutorialFacade;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The subscription is tied to start and stop, so expiry notifications are handled only
        /// while the controller is running.
        /// </summary>
        protected override void OnStart()
        {
            _ftueBoostTooltipManager.FirstTimeBoostExpired += OnBoostExpired;
        }

        protected override void OnStop()
        {
            _ftueBoostTooltipManager.FirstTimeBoostExpired -= OnBoostExpired;
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // A collapsed widget pauses the manager, so an expiry during that time is not
                // shown immediately.
                case CollapseWidgetEvent _:
                    _ftueBoostTooltipManager.Pause();
                    break;
                // Resume must come before TryNotifyBoostExpired, because the check returns early
                // unless the manager is Active. Together they report an expiry that happened while
                // the widget was collapsed.
                case ExpandWidgetEvent _:
                    _ftueBoostTooltipManager.Resume();
                    _ftueBoostTooltipManager.TryNotifyBoostExpired();
                    break;
            }

            // Both events are still passed to the base handler after the manager has been updated.
            return base.HandleEvent(e);
        }

        private void OnBoostExpired()
        {
            ShowTooltip();
        }

        /// <summary>
        /// Started from the event handler without being awaited. The resource load uses StopToken,
        /// so stopping the controller can cancel it.
        /// </summary>
        private async void ShowTooltip()
        {
            var tooltip = await _createResourceCommand.ExecuteAsync<IFtueExpiredDaubAlertTooltip>(
                _ftuePathResolver.GetBoostWidgetExpiredTooltipPath(),
                DownloadSettings.Default, 
                StopToken);
            
            // If the load was cancelled or the controller has died in the meantime, any loaded
            // resource is disposed. The controller still completes with Unit.Nothing, so it yields
            // a result on this path too.
            if (tooltip.IsCancelled || IsControllerDead)
            {
                tooltip.DisposeIfCompleted();
                Complete(Unit.Nothing);
                
                return;
            }
            
            // The using block disposes the tooltip only after its Hidden task has finished.
            using (tooltip.Result)
            {
                tooltip.Result.Show(Canvas);
                // The step is marked completed as soon as the tooltip is shown, not when it is
                // hidden. From then on the factory no longer adds this controller, even if the
                // tooltip was never dismissed.
                _tutorialFacade.CompleteStep(TutorialStepId.FtueExpiredDaubAlertTooltip);
                await tooltip.Result.Hidden;
            }

            Complete(Unit.Nothing);
        }
    }
}
