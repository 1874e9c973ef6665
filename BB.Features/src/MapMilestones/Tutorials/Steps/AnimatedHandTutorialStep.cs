/*
 * A tutorial step that shows an animated hand tooltip and waits until the player clicks the
 * collect button. The share toggle and the collect button are excluded from the tutorial fade, so
 * they stay uncovered during the step. The tooltip and both exclusions are released after the
 * wait, which is tied to the controller's stop token. The step always returns a result carrying
 * Unit.Nothing.
 */
using System;
using BB.Features.MapMilestones.Tutorials.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    public class AnimatedHandTutorialStep : AbstractFocusStep<IMapMilestoneTutorialStepContext, IOperationResult>
    {
        /// <summary>
        /// The same id selects the tooltip to create and the overlay position it is placed at.
        /// </summary>
        private const int HandTooltipId = 10;

        internal AnimatedHandTutorialStep(TutorialStepId id)
            : base(id, MapMilestoneTutorialHelper.GetTooltipName, new NavigationParams(true, true))
        {
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IMapMilestoneTutorialStepContext context)
        {
            // Both nodes are searched from the parent of the canvas scene, so they come from the
            // hierarchy around the canvas, not from the tutorial overlay.
            var shareToggle = context.CanvasScene.Parent.FindById<CheckBoxNode>("cb_share");
            var collectButtonNode = context.CanvasScene.Parent.FindById<ButtonNode>("collect_btn");

            // The two using scopes release the exclusions in reverse order, after the tooltip has
            // been disposed inside the block.
            using (SetupExclusion(context, shareToggle))
            using (SetupExclusion(context, collectButtonNode))
            {
                var tooltipNode = CreateAndAddTooltip(HandTooltipId, 
                    GetOverlayPositionSource(HandTooltipId, context), context);
                // The handler is attached and detached through the two lambdas, and the wait also
                // observes the controller's StopToken.
                await TaskUtils.FromEventSafe(a => collectButtonNode.Clicked += a,
                    a => collectButtonNode.Clicked -= a, context.TutorialController.StopToken);
                // Item2 of the pair returned by CreateAndAddTooltip is disposed to take the hand
                // tooltip down before the exclusions end.
                tooltipNode.Item2.Dispose();
            }

            return new OperationResult<Unit>(Unit.Nothing);
        }

        private static DisposableSource SetupExclusion(IMapMilestoneTutorialStepContext context, AbstractNode node)
        {
            IDisposable exclusion = null;
            // Without a fade, exclusion stays null and the returned DisposableSource does nothing
            // when disposed.
            if (context.TryGetFade(out var tutorialFadeHolder))
                exclusion = tutorialFadeHolder.AddExclusions(new WidgetsFromRegularExclusion(node, true));
            return new DisposableSource(() => exclusion.DisposeIfNotNull());
        }
    }
}
