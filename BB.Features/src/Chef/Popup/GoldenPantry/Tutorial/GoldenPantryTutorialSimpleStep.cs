/*
 * A tutorial step that highlights one scene node by id and waits until the player closes its
 * tooltip. WithAnalyticsAction, WithFadeIn and WithFadeOut configure the step fluently before it
 * runs. When the context has a fade, the node is excluded from it, switched to "tutorial_show"
 * (optionally fading in), then after the tooltip closes the analytics action runs and the node
 * goes to "tutorial_hide" (optionally fading out). Without a fade the step completes at once with
 * no visible effect.
 */
using BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial
{
    internal class GoldenPantryTutorialSimpleStep : AbstractFocusStep<IGoldenPantryTutorialStepsContext, IOperationResult>
    {
        /// <summary>
        /// Names both the tooltip and its placeholder node: id 3 gives placeholder
        /// "tutorial_tooltip_3_plc".
        /// </summary>
        private readonly int _tooltipId;
        private readonly string _highlightNodeId;
        private Action _analyticsAction;
        private FadeFlag _fadeFlag;

        /// <summary>
        /// Shared by fade-in and fade-out; both use a target value of 0.75.
        /// </summary>
        private const float FadeDurationMs = 252;

        public GoldenPantryTutorialSimpleStep(TutorialStepId id,
            Func<int, string> tooltipNameLookup,
            NavigationParams navigationParams,
            int tooltipId,
            string highlightNodeId) :
            base(id, tooltipNameLookup, navigationParams)
        {
            _tooltipId = tooltipId;
            _highlightNodeId = highlightNodeId;
        }

        public GoldenPantryTutorialSimpleStep WithAnalyticsAction(Action analyticsAction)
        {
            _analyticsAction = analyticsAction;
            return this;
        }

        public GoldenPantryTutorialSimpleStep WithFadeIn()
        {
            // Flags are OR-ed, so both directions can be enabled, and repeating a call changes
            // nothing.
            _fadeFlag |= FadeFlag.FadeIn;
            return this;
        }

        public GoldenPantryTutorialSimpleStep WithFadeOut()
        {
            _fadeFlag |= FadeFlag.FadeOut;
            return this;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IGoldenPantryTutorialStepsContext context)
        {
            // No fade means no highlight, tooltip or analytics; the step still reports Completed.
            if (context.TryGetFade(out var fade))
            {
                var element = context.CanvasScene.FindById<ControlNode>(_highlightNodeId);

                var (tooltip, stepTooltipRegistration) = CreateAndAddTooltip(_tooltipId, GetTooltipPositionSource(context), context);
                // The exclusion and the tooltip registration last only for the using scope. The
                // inner using is disposed first, so the tooltip registration ends before the
                // exclusion is removed.
                using (fade.AddExclusions(new IDedicatedRenderExclusion[]
                {
                    new RegularExclusion(element)
                }))
                using (stepTooltipRegistration)
                {
                    await ShowAsync(element, fade);

                    // Completes when the tooltip raises Closing and is cancelled with the
                    // controller's StopToken.
                    await TaskUtils.OperationResultFromEvent<OperationResult<Monosyne.Unit>>(
                        subscribe: a => tooltip.Closing += a,
                        unSubscribe: a => tooltip.Closing -= a,
                        cancellationToken: context.Controller.StopToken);

                    _analyticsAction?.Invoke();

                    await HideAsync(element, fade);
                }
            }

            return OperationResult.Completed;
        }

        private Task ShowAsync(IControlComponentHolder control, TutorialFadeHolder fade)
        {
            // The fade-in runs at the same time as the show state; when the flag is off a
            // completed task stands in.
            var fadeInTask = (_fadeFlag & FadeFlag.FadeIn) != 0
                ? fade.FadeInAsync(0.75f, FadeDurationMs)
                : Task.CompletedTask;

            return Task.WhenAll(
                control.ToStateAsync("tutorial_show"),
                fadeInTask);
        }

        private async Task HideAsync(IControlComponentHolder control, TutorialFadeHolder fade)
        {
            // Unlike ShowAsync, hiding is sequential: the fade-out starts only after the hide
            // state is reached.
            await control.ToStateAsync("tutorial_hide");

            if ((_fadeFlag & FadeFlag.FadeOut) != 0)
            {
                await fade.FadeOutAsync(0.75f, FadeDurationMs);
            }
        }

        private Func<Monosyne.Vector2D> GetTooltipPositionSource(ITutorialStepsContext context)
        {
            // The lookup runs every time the lambda is invoked, so the position follows the
            // placeholder's current world transform.
            return () => context.CanvasScene.FindById($"tutorial_tooltip_{_tooltipId}_plc").TransformModel.WorldTransform.Position;
        }
    }
}
