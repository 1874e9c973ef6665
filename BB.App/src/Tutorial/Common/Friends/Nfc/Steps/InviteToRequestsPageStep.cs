/*
 * Runs one map tutorial step that points the player at the requests button. It places a tooltip at
 * the scene node placeholder_{stepIndex}, raises the count shown on that button, and moves the
 * button into a highlight view. It then waits until the button is clicked or the controller's stop
 * token ends the wait. Click analytics are sent only when the stop token was not cancelled, and
 * the tooltip and highlight are undone before the step reports completion.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Assets;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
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
    public class InviteToRequestsPageStep : NewFriendsCenterAbstractFocusStep<INewFriendsCenterMapTutorialStepsContext>
    {
        private readonly Func<int, string> _tooltipNameFactory;

        private readonly int _stepIndex;

        /// <summary>
        /// Not readonly because each run adds one before showing it, so the count keeps growing if
        /// the same instance runs again: a start of 3 shows "4" on the first run and "5" on a
        /// second.
        /// </summary>
        private int _requestsAmount;

        public InviteToRequestsPageStep(TutorialStepId id, int stepIndex, int requestsAmount, Func<int, string> tooltipNameFactory) : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _stepIndex = stepIndex;
            _tooltipNameFactory = tooltipNameFactory;
            _requestsAmount = requestsAmount;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterMapTutorialStepsContext context)
        {
            var overlayTarget = context.CanvasScene.FindById(string.Format("placeholder_{0}", _stepIndex));
            // The position is passed as a function, so the placeholder's world position is read
            // whenever the tooltip asks for it rather than fixed here.
            var (tooltip, tooltipDisposable) = CreateAndAddTooltip(_stepIndex, () => TutorialSceneUtils.GetWorldPosition(overlayTarget), context);
            context.Analytics.SendNfcMapTutorialStepStartedImpression(_stepIndex);
            var button = context.CanvasScene.FindByIdAndVerify<AbstractButtonNode>("requests_btn");
            button.FindByIdAndVerify<IControlComponentHolder>("request_amount_cont").ToState("visible_amount");
            button.FindByIdAndVerify<AbstractTextRendererNode>("requests_amount").SetText((++_requestsAmount).ToString());
            // Stacked usings dispose in reverse, so the tooltip is removed first and the button is
            // returned to its original parent afterwards.
            using (CreateFinger(context, button))
            using (tooltipDisposable)
            {
                await TaskUtils.FromEventSafe(a => button.Clicked += a, a => button.Clicked -= a, context.Controller.StopToken);
                if (!context.Controller.StopToken.IsCancellationRequested)
                {
                    context.Analytics.NfcMapTutorialStepButtonClicked(_stepIndex);
                }
            }
            return OperationResult.Completed;
        }

        /// <summary>
        /// Detaches the button, puts it into the placeholder of a new highlight view, and adds that
        /// view to the button's old parent. The returned disposable undoes these steps in reverse:
        /// it turns the highlight off, takes the button out of the placeholder, removes the view
        /// and adds the button back under the parent.
        /// </summary>
        private IDisposable CreateFinger(INewFriendsCenterMapTutorialStepsContext context, AbstractButtonNode button)
        {
            var parent = (ContainerNode) button.Parent;
            button.RemoveFromParent();
            var highlightView = context.CreateView<IMapFriendsTutorialHighlightView>(_tooltipNameFactory.Invoke(20));
            highlightView.Placeholder.AddChild(button);
            parent.AddChild(highlightView);

            var highlightDisposable = MapTutorialUtils.Highlight(context, highlightView.Content, true);

            return new DisposableSource(() =>
            {
                highlightDisposable.Dispose();
                highlightView.Placeholder.RemoveChild(button);
                parent.RemoveChild(highlightView, ComponentRemoveMode.LeaveNoSideEffect);
                parent.AddChild(button);
            });
        }
    }
}
