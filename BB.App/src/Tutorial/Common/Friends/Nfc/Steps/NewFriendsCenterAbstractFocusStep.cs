/*
 * Base for these focus steps that adds scaling to every tooltip. The base class creates the
 * tooltip, its content is wrapped in a scalable node using the fixed scales and ratios, and the
 * returned disposable drops the wrapper before the base tooltip.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Nfc.Models;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public abstract class NewFriendsCenterAbstractFocusStep<T> : AbstractFocusStep<T, IOperationResult>
        where T : ITutorialStepsContext
    {
        protected abstract override Task<IOperationResult> ExecuteInternalAsync(T context);

        protected NewFriendsCenterAbstractFocusStep(TutorialStepId id, Func<int, string> tooltipNameFactory, NavigationParams navigationParams) : base(id, tooltipNameFactory, navigationParams)
        {
        }

        protected override (ITutorialTooltip tooltipNode, IDisposable disposable) CreateAndAddTooltip(int index, Func<Vector2D> positionSource, T context)
        {
            var (tooltip, disposable) = base.CreateAndAddTooltip(index, positionSource, context);
            
            // A new config is created on each call, so the arrays passed on come from a fresh
            // instance each time.
            var defaultConfig = new NewFriendsCenterTutorialConfig();
            var scale = tooltip.Content.WrapWithScalableNodeAsLastChild(scales: defaultConfig.NewFriendsCenterScales, ratios: defaultConfig.NewFriendsCenterRatios);

            // The scale wrapper is disposed first, then the base tooltip, which is the reverse of
            // creation order.
            return (tooltip, new DisposableSource(()=> { scale.Dispose(); disposable.Dispose(); }));
        }
    }
}
