/*
 * Base for tutorial steps that highlight part of the UI while a subclass's ExecuteInternalAsync
 * runs. When navigation is blocked, it registers a cancellable with the context's navigation for
 * that duration. With AlwaysOnTop, it also re-adds the cancellable after every navigation update.
 * A finally block undoes both steps. Protected helpers add focus, shade-focus, fade and tooltip
 * nodes, and each returns an IDisposable that removes the added node. Subclasses must dispose
 * these nodes themselves. The sealed ExecuteAsync discards the TResult.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Focus;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Tutorial.Steps.Focus
{
    public abstract class AbstractFocusStep<TContext, TResult> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
        where TResult : IOperationResult
    {
        /// <summary>
        /// Maps a tooltip index to the object name that CreateTooltip uses to build the asset path.
        /// </summary>
        private readonly Func<int, string> _tooltipNameFactory;
        private readonly NavigationParams _navigationParams;


        protected AbstractFocusStep(TutorialStepId id, Func<int, string> tooltipNameFactory,
            NavigationParams navigationParams)
            : base(id)
        {
            _tooltipNameFactory = tooltipNameFactory;
            _navigationParams = navigationParams;
        }


        /// <summary>
        /// The returned TResult is discarded. If the inner call throws, the cancellable and the
        /// Updated handler are still removed.
        /// </summary>
        public sealed override async Task ExecuteAsync(TContext context)
        {
            // These stay null when BlockNavigation is false, and the finally block checks the same
            // flags, so it never touches them in that case.
            ICancallable cancellable = null;
            Action updateAction = null;

            if (_navigationParams.BlockNavigation)
            {
                cancellable = new ActionCancellable(() => CancelResult.UserFocus);
                context.Navigation.Register(cancellable);

                if (_navigationParams.AlwaysOnTop)
                {
                    // The handler detaches itself while it unregisters and registers the
                    // cancellable again, then reattaches. If those calls raise Updated, the
                    // handler is therefore not re-entered.
                    updateAction = () =>
                    {
                        context.Navigation.Updated -= updateAction;
                        context.Navigation.Unregister(cancellable);

                        context.Navigation.Register(cancellable);
                        context.Navigation.Updated += updateAction;
                    };
                    context.Navigation.Updated += updateAction;
                }
            }

            try
            {
                await ExecuteInternalAsync(context);
            }
            finally
            {
                // The flags are readonly, so the cleanup branch always matches the setup branch
                // taken above.
                if (_navigationParams.BlockNavigation)
                {
                    if (_navigationParams.AlwaysOnTop)
                    {
                        // The handler is removed before Unregister, so an Updated event raised by
                        // that call cannot register the cancellable again.
                        context.Navigation.Updated -= updateAction;
                    }

                    context.Navigation.Unregister(cancellable);
                }
            }
        }

        protected abstract Task<TResult> ExecuteInternalAsync(TContext context);

        /// <summary>
        /// Loads a mask scene, hands its ownership to the canvas scene, and detaches the mask node
        /// from any parent before the ShadeFocusNode takes it. Disposing the result removes only
        /// the focus node from the canvas.
        /// </summary>
        protected (ShadeFocusNode focusNode, IDisposable disposable) CreateAndAddShadeFocus(WidgetNode target, TContext context)
        {
            var mask = context.CreateScene<ITutorialMaskScene>();
            context.CanvasScene.AddOwnership(mask);
            if (mask.Mask.HasParent())
            {
                mask.Mask.RemoveFromParent();
            }

            var focus = new ShadeFocusNode(context.CanvasScene.Game, mask.Mask);
            context.CanvasScene.AddChild(focus);
            focus.Target = target;

            var disposable = new DisposableSource(() => { context.CanvasScene.RemoveChild(focus); });

            return (focus, disposable);
        }

        /// <summary>
        /// Returns an unnamed tuple, so callers read the disposable as Item2.
        /// </summary>
        protected (FocusNode, IDisposable) CreateAndAddFocus(WidgetNode target, TContext context)
        {
            var focus = new FocusNode(context.CanvasScene.Game, target);
            context.CanvasScene.AddChild(focus);

            var disposable = new DisposableSource(() =>
            {
                context.CanvasScene.RemoveChild(focus);
            });

            return (focus, disposable);
        }

        /// <summary>
        /// The amount is passed straight to FadeNode. ClickableTooltipFocusStep passes 0.
        /// </summary>
        protected (FadeNode fadeNode, IDisposable disposable) CreateAndAddFade(float fadeAmount, TContext context)
        {
            var fade = new FadeNode(context.CanvasScene.Game, fadeAmount);
            context.CanvasScene.AddChild(fade);

            var disposable = new DisposableSource(() => { context.CanvasScene.RemoveChild(fade); });

            return (fade, disposable);
        }

        /// <summary>
        /// The default holder for the tooltip is the canvas scene itself.
        /// </summary>
        protected virtual (ITutorialTooltip tooltipNode, IDisposable disposable) CreateAndAddTooltip(int index,
            Func<Vector2D> positionSource, TContext context)
        {
            return CreateAndAddTooltip(index, positionSource, context, () => context.CanvasScene);
        }

        protected (ITutorialTooltip tooltipNode, IDisposable disposable) CreateAndAddTooltip(int index,
            Func<Vector2D> positionSource, TContext context, Func<ContainerNode> resolveTooltipHolder)
        {
            // The holder is resolved once, and the disposable removes the tooltip from that same
            // holder even if the resolver would later return another one.
            var tooltipHolder = resolveTooltipHolder();

            var tooltip = CreateTooltip(index, context);
            tooltipHolder.AddChild(tooltip);

            // The source sets the first position at once and is then kept by the tooltip for later
            // positioning.
            tooltip.Content.TransformModel.Position = positionSource();
            tooltip.SetPositionSource(positionSource);

            var disposable = new DisposableSource(() => { tooltipHolder.RemoveChild(tooltip); });

            return (tooltip, disposable);
        }

        /// <summary>
        /// The asset path is the bundle id, a slash, the factory's name and .object. For example, a
        /// factory returning tip_3 for index 3 gives the bundle id followed by /tip_3.object.
        /// </summary>
        protected ITutorialTooltip CreateTooltip(int index, TContext context)
        {
            return context.CreateScene<TutorialTooltip>(
                context.ResourcesBundleId + "/" + _tooltipNameFactory(index) + ".object");
        }

        /// <summary>
        /// The placeholder is looked up by name once, for example placeholder_2 for index 2. The
        /// returned closure recomputes that node's world position on every call.
        /// </summary>
        protected virtual Func<Vector2D> GetOverlayPositionSource(int index, TContext context)
        {
            var overlayTarget = context.OverlayScene.FindById($"placeholder_{index}");
            return () => TutorialSceneUtils.GetWorldPosition(overlayTarget);
        }
    }
}
