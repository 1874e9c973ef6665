/*
 * Map tutorial step that draws the player to the mitzy_btn button. It shows a tooltip bearing the
 * user's name beside placeholder_{index}, lifts the button into a highlighted view with
 * CreateFinger, and waits for a click or the controller's stop token. It then plays the slot
 * control's hide transition and sets the control to empty_slot. After that, the highlight, the
 * tooltip and the click interceptor are disposed, from the inner block outward.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Assets;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class MitzyTapOnMeStep : NewFriendsCenterAbstractFocusStep<INewFriendsCenterMapTutorialStepsContext>
    {
        private readonly int _stepIndex;
        private readonly string _userName;
        private readonly Func<int, string> _tooltipNameFactory;
        public MitzyTapOnMeStep(TutorialStepId id, int stepIndex, string userName, Func<int, string> tooltipNameFactory) : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _stepIndex = stepIndex;
            _userName = userName;
            _tooltipNameFactory = tooltipNameFactory;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterMapTutorialStepsContext context)
        {
            var mitzyButton = context.CanvasScene.FindByIdAndVerify<AbstractButtonNode>("mitzy_btn");
            var mitzyControl = context.CanvasScene.FindByIdAndVerify<ControlNode>("mitzy_slot_control");
            // Passed as a lambda so the tooltip reads the placeholder's world position when it
            // needs it, rather than a value taken now.
            var overlayTarget = context.CanvasScene.FindById($"placeholder_{_stepIndex}");
            var (tooltip, disposable) = this.CreateAndAddTooltip(_stepIndex, ()=> TutorialSceneUtils.GetWorldPosition(overlayTarget), context);

            var mitzyNameTxt = tooltip.Content.FindById<AbstractTextRendererNode>("txt_name");
            mitzyNameTxt.SetText(_userName);

            context.Analytics.SendNfcMapTutorialStepStartedImpression(_stepIndex);
            context.Controller.DispatchBubblingEvent(BB.Features.Events.SidePanelEvents.UpdateMenuButtonIndicationEvent.Default);
            using (var interceptor = new TutorialButtonClickInterceptor(mitzyButton))
            {
                using (CreateFinger(context, mitzyButton))
                using (disposable)
                {
                    await interceptor.WaitForClickAsync(context.Controller.StopToken);
                    // The check keeps a stop through the token from being reported as a button
                    // click.
                    if (!context.Controller.StopToken.IsCancellationRequested)
                    {
                        context.Analytics.NfcMapTutorialStepButtonClicked(_stepIndex);
                    }
                    mitzyControl.ToState("hide");
                    // empty_slot is set only once the control has reached mitzy_hidden after the
                    // hide request.
                    await mitzyControl.WaitForStateAsync("mitzy_hidden");
                    mitzyControl.ToState("empty_slot");
                }
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Requires the button's parent to be a ContainerNode, or the cast throws. Moves the button
        /// into the placeholder of a new highlight view, puts that view into the old parent and
        /// highlights its content. The returned disposable undoes these steps in reverse, ending
        /// with the button back in its original parent.
        /// </summary>
        private IDisposable CreateFinger(INewFriendsCenterMapTutorialStepsContext context, AbstractButtonNode button)
        {
            var parent = (ContainerNode)button.Parent;
            button.RemoveFromParent();

            var highlightView = context.CreateView<IMapFriendsTutorialHighlightView>(_tooltipNameFactory(23));
            highlightView.Placeholder.AddChild(button);
            parent.AddChild(highlightView);

            var highlightDisposable = MapTutorialUtils.Highlight(context, highlightView.Content, true);

            return new DisposableSource(()=>
            {
                highlightDisposable.Dispose();
                highlightView.Placeholder.RemoveChild(button);
                parent.RemoveChild(highlightView);
                parent.AddChild(button);
            });
        }
    }
}
