/*
 * Introduces the friend center button. The step shows its tooltip and waits for it to reach its
 * static state. It then adds one pending invitation, shows the new count on the overlay and
 * highlights the button. Once the user clicks the button, the step closes the tooltip, hides the
 * button and asks the side panel to refresh its menu indication.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Features.Bsn.Invitations;
using BB.Features.Events;
using SidePanelEvents = BB.Features.Events.SidePanelEvents;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    internal class OpenFriendCenterTutorialStep : AbstractFriendsTutorialStep
    {
        private readonly IInvitationsCountRepository _invitationsCountRepository;

        public OpenFriendCenterTutorialStep(int stepIndex, Func<int, string> tooltipNameFactory, IInvitationsCountRepository invitationsCountRepository) : base(stepIndex, tooltipNameFactory)
        {
            _invitationsCountRepository = invitationsCountRepository;
        }

        protected override async Task<IOperationResult> ExecuteWithAnalyticsAsync(IMapFriendsTutorialStepsContext context)
        {
            var (tooltip, disposable) = CreateAndAddTooltip(StepIndex, GetOverlayPositionSource(StepIndex, context), context);
            using (disposable)
            {
                // The overlay is highlighted with false only until the tooltip's "static" state is
                // reached, and with true for the click phase.
                using (MapTutorialUtils.Highlight(context, context.OverlayView.Content, false))
                {
                    await tooltip.Content.FindById<IControlComponentHolder>("tooltip").WaitForStateAsync("static");
                }
                using (MapTutorialUtils.Highlight(context, context.OverlayView.Content, true))
                {
                    var overlayView = context.OverlayView;
                    // This local handler sends the analytics click with value 1 and then
                    // unsubscribes itself. It is attached before the awaited click, so it sees
                    // that same click.
                    overlayView.OpenFriendCenterButtonClicked += AnalyticsHandler;
                    void AnalyticsHandler()
                    {
                        context.Analytics.OpenFriendsCenterButtonClicked(1);
                        overlayView.OpenFriendCenterButtonClicked -= AnalyticsHandler;
                    }

                    // The "mitzy" entry is added before reading the count, so the new invitation
                    // count shown on the button includes it.
                    _invitationsCountRepository.Add("mitzy");
                    overlayView.SetFriendCenterIndication(_invitationsCountRepository.Count.NewInvitations);
                    overlayView.HighlightFriendCenterButton();
                    // No token is passed here, so the step waits until the button is actually
                    // clicked.
                    await TaskUtils.FromEvent(a => overlayView.OpenFriendCenterButtonClicked += a, a => overlayView.OpenFriendCenterButtonClicked -= a);
                    tooltip.DoClose(Unit.Nothing);
                    context.OverlayView.HideFriendCenterButtonAnimated();
                    // This event is dispatched after the invitation was added, so the side panel
                    // menu indication reflects the new count.
                    context.Controller.DispatchBubblingEvent(SidePanelEvents.UpdateMenuButtonIndicationEvent.Default);
                }
            }
            return OperationResult.Completed;
        }
    }
}
