/*
 * Runs the step where the user accepts a friend request in the requests popup. It hides the
 * extra-friends caption and anchors a tooltip to a placeholder. It leaves the friend template
 * uncovered by the fade and moves the accept button into a highlight view until the button is
 * clicked. Everything is then restored, the menu's requests badge is refreshed from the
 * invitations count, and the popup is closed.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.App.Tutorial.Common.Friends.Nfc;
using BB.Assets;
using BB.Features.Bsn.Nfc.Tutorial;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class AcceptFriendshipStep : NewFriendsCenterAbstractFocusStep<INewFriendsCenterMapTutorialStepsContext>
    {
        /// <summary>
        /// Turned into the highlight view's name by the tooltip name factory, for example
        /// friends_tutorial_21 when the factory is GetStepByIndex.
        /// </summary>
        private const int TooltipId = 21;

        private readonly int _stepIndex;
        private readonly Func<int, string> _tooltipNameFactory;

        public AcceptFriendshipStep(TutorialStepId id, int stepIndex, Func<int, string> tooltipNameFactory)
            : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _stepIndex = stepIndex;
            _tooltipNameFactory = tooltipNameFactory;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterMapTutorialStepsContext context)
        {
            var requestsContainer = context.CanvasScene.FindByIdAndVerify<ContainerNode>("friends_request_container");
            var template = requestsContainer.FindById<ControlNode>("friend_template");
            var moreFriendsCaption = requestsContainer.FindById<ContainerNode>("more_friends_template");
            // The caption is optional; when present it is hidden and this step does not show it
            // again.
            if (moreFriendsCaption != null)
            {
                moreFriendsCaption.Visible = false;
            }

            var fade = context.GetOrCreateFade();
            var overlayTarget = context.CanvasScene.FindById($"placeholder_{_stepIndex}");
            // The position is supplied by a lambda, so the tooltip reads the placeholder's world
            // position when it asks, not a value fixed here.
            var tooltipDisposable = CreateAndAddTooltip(_stepIndex, () => TutorialSceneUtils.GetWorldPosition(overlayTarget), context).disposable;
            context.Analytics.SendNfcMapTutorialStepStartedImpression(_stepIndex);
            var button = context.CanvasScene.FindByIdAndVerify<AbstractButtonNode>("accept_btn");
            // Excluding the friend template keeps the request entry visible through the fade.
            var exclusionDisposable = fade.AddExclusions(new RegularExclusion(template));

            // These are disposed in reverse order after the wait: tooltip first, then the button
            // is returned to its parent, then the exclusion.
            using (exclusionDisposable)
            using (CreateFinger(context, button))
            using (tooltipDisposable)
            {
                await TaskUtils.FromEventSafe(a => button.Clicked += a, a => button.Clicked -= a, context.Controller.StopToken);
                // Cancellation also ends the wait, so the click analytics event is sent only if
                // the tutorial was not stopped.
                if (!context.Controller.StopToken.IsCancellationRequested)
                {
                    context.Analytics.NfcMapTutorialStepButtonClicked(_stepIndex);
                }
            }

            var count = context.InvitationsCountRepository.Count.NewInvitations;
            // With zero new invitations the badge is left untouched.
            if (count > 0)
            {
                var menuButton = context.CanvasScene.FindByIdAndVerify<AbstractButtonNode>("requests_btn");
                // For example, with 3 new invitations the amount container switches to
                // visible_amount and the text becomes 3.
                menuButton.FindByIdAndVerify<IControlComponentHolder>("request_amount_cont").ToState("visible_amount");
                menuButton.FindByIdAndVerify<AbstractTextRendererNode>("requests_amount").SetText(count.ToString());
            }

            context.CloseRequestsPopup();

            // Completed is returned even when the wait ended through cancellation.
            return OperationResult.Completed;
        }

        /// <summary>
        /// Moves the accept button into a highlight view added to the button's former parent, and
        /// returns a disposable that reverses the move.
        /// </summary>
        private IDisposable CreateFinger(INewFriendsCenterMapTutorialStepsContext context, AbstractButtonNode button)
        {
            var parent = (ContainerNode) button.Parent;
            button.RemoveFromParent();
            var highlightView = context.CreateView<IMapFriendsTutorialHighlightView>(_tooltipNameFactory.Invoke(TooltipId));
            highlightView.Placeholder.AddChild(button);
            parent.AddChild(highlightView);

            var highlightDisposable = MapTutorialUtils.Highlight(context, highlightView.Content, true);

            return new DisposableSource(() =>
            {
                highlightDisposable.Dispose();
                // ComponentRemoveMode.None detaches the button without disposing it so it can be
                // re-added, while the highlight view is removed with Dispose.
                highlightView.Placeholder.RemoveChild(button, ComponentRemoveMode.None);
                parent.RemoveChild(highlightView, ComponentRemoveMode.Dispose);
                parent.AddChild(button);
            });
        }
    }
}
