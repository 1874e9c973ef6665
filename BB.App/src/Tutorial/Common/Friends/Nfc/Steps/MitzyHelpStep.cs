/*
 * Tutorial step for existing users that shows the Mitzy slot, a tooltip next to
 * exist_placeholder_{stepIndex} with a continue button, then waits until the tooltip closes or the
 * stop token ends the wait. The tooltip closes either through the continue button's Clicked event
 * or through a touch anywhere else, which a global input hook catches, reports as a click and
 * accepts. Afterwards the fade goes out with the amount and duration from the resource config and
 * is then removed.
 */
using BB.Features.Tutorial.Views;
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.UI;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Event = Monosyne.Events.Event;
using BB.App.Tutorial.Common.Friends.Nfc.Models;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class MitzyHelpStep : NewFriendsCenterExistingUserTutorialAnalyticsStep
    {
        private readonly TutorialResourceConfig _config;
        private readonly InputManager _inputManager;
        private readonly int _stepIndex;

        private AbstractButtonNode _continueButton;
        /// <summary>
        /// Private signal raised by both close paths; the await in ExecuteInternalAsync listens to
        /// it.
        /// </summary>
        private event Action TooltipClosed;

        public MitzyHelpStep(
            TutorialResourceConfig config,
            int stepIndex,
            InputManager inputManager,
            IBingoSocialRelationsAnalytics analytics,
            TutorialStepId id,
            Func<int, string> tooltipNameFactory,
            NavigationParams navigationParams) : base(id, tooltipNameFactory, navigationParams)
        {
            _stepIndex = stepIndex;
            _inputManager = inputManager;
            _config = config;
            _analytics = analytics;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterExistingUserTutorialStepsContext context)
        {
            var fade = context.GetOrCreateFade();
            context.CanvasScene.FindByIdAndVerify<ControlNode>("mitzy_slot_control").ToState("mitzy_exist_show");
            var overlayTarget = context.CanvasScene.FindById<ContainerNode>(string.Format("exist_placeholder_{0}", _stepIndex));
            var (tooltip, tooltipDisposable) = CreateAndAddTooltip(_stepIndex, () => TutorialSceneUtils.GetWorldPosition(overlayTarget), context);
            _analytics.SendNfcTutorialForExistingUserStepStartedImpression(_stepIndex);
            // This must be assigned before SubscribeOnPropagatingEvent runs, because that method
            // hooks this button's Clicked event and touches are tested against its area.
            _continueButton = tooltip.Content.FindByIdAndVerify<AbstractButtonNode>("btn_continue");

            using (SubscribeOnPropagatingEvent())
            using (tooltipDisposable)
            {
                await TaskUtils.FromEventSafe(a => TooltipClosed += a, a => TooltipClosed -= a, context.Controller.StopToken);
            }

            // This runs after the input hook and the tooltip have been disposed, so touches during
            // the fade-out no longer raise the close signal.
            await fade.FadeOutAsync(_config.FadeAmountForExisting, _config.Duration);
            context.RemoveFade();
            return OperationResult.Completed;
        }

        protected override void OnClicked()
        {
            _analytics.NfcTutorialForExistingUserStepButtonClicked(_stepIndex);
        }

        private void OnPropagatingEvent(Event @event)
        {
            if (@event is TouchEvent touchEvent)
            {
                // A touch on the continue button is left unaccepted so the button handles it; that
                // path closes through OnButtonClicked, which does not call OnClicked.
                if (_continueButton.IsInPoint(touchEvent.Touch.Location))
                {
                    return;
                }

                OnClicked();
                TooltipClosed?.Invoke();
                @event.Accept();
            }
        }

        /// <summary>
        /// Hooks both close paths and returns one disposable that unhooks both of them.
        /// </summary>
        private DisposableSource SubscribeOnPropagatingEvent()
        {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            _continueButton.Clicked += OnButtonClicked;
            return new DisposableSource(() =>
            {
                _inputManager.PropagatingEvent -= OnPropagatingEvent;
                _continueButton.Clicked -= OnButtonClicked;
            });
        }

        private void OnButtonClicked()
        {
            TooltipClosed?.Invoke();
        }
    }
}
