/*
 * Base for friends tutorial steps: each runs as a focus step with no step id and navigation params
 * (true, true), sends a start impression with its index, then hands control to the derived
 * ExecuteWithAnalyticsAsync. Tooltips created through CreateAndAddTooltip also report a button
 * click to analytics when they close. The index passed in serves both as the analytics step number
 * and as the tooltip index.
 */
using System;
using System.Threading.Tasks;
using Core;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    /// <summary>
    /// Abstract base class for a friend tutorial step.
    /// </summary>
    internal abstract class AbstractFriendsTutorialStep : AbstractFocusStep<IMapFriendsTutorialStepsContext, IOperationResult>
    {
        /// <summary>
        /// The step index.
        /// </summary>
        protected readonly int StepIndex;

        /// <summary>
        /// The tooltip name factory.
        /// </summary>
        protected readonly Func<int,string> TooltipNameFactory;

        /// <inheritdoc cref="AbstractFocusStep{TContext,TResult}(TutorialStepId,Func{int,string},NavigationParams)"/>
        protected AbstractFriendsTutorialStep(int stepIndex, Func<int, string> tooltipNameFactory) 
            : base(TutorialStepId.NoId, tooltipNameFactory, new NavigationParams(true, true))
        {
            // Kept alongside the base class's copy so derived steps can build tooltips and
            // positions for the same index.
            this.StepIndex = stepIndex;
            this.TooltipNameFactory = tooltipNameFactory;
        }

        /// <inheritdoc />
        protected override Task<IOperationResult> ExecuteInternalAsync(IMapFriendsTutorialStepsContext context)
        {
            // The impression is sent before the derived logic starts, so it is recorded even when
            // that logic later fails or is cancelled.
            context.Analytics.SendMapTutorialStepStartedImpression(this.StepIndex);

            return this.ExecuteWithAnalyticsAsync(context);
        }

        /// <summary>
        /// Execute logic of derived classes.
        /// </summary>
        /// <param name="context">The execute context.</param>
        /// <returns>A task with the result of the execution.</returns>
        protected abstract Task<IOperationResult> ExecuteWithAnalyticsAsync(IMapFriendsTutorialStepsContext context);

        /// <inheritdoc cref="CreateAndAddTooltip(int,Func{Monosyne.Vector2D},IMapFriendsTutorialStepsContext)" />
        protected override (ITutorialTooltip tooltipNode, IDisposable disposable) CreateAndAddTooltip(int index, 
            Func<Monosyne.Vector2D> positionSource, IMapFriendsTutorialStepsContext context)
        {
            // The base call creates and adds the tooltip; this override only adds analytics around
            // it.
            var result = base.CreateAndAddTooltip(index, positionSource, context);

            var tooltip = result.tooltipNode;
            var disposable = result.disposable;

            // The handler ignores the close result, so any close of the tooltip is reported as a
            // button click for this step index.
            Action<OperationResult<Monosyne.Unit>> onClosing = _ =>
            {
                context.Analytics.MapTutorialStepButtonClicked(this.StepIndex);
            };

            tooltip.Closing += onClosing;
            
            // The returned disposable unsubscribes before disposing the base resources, so a close
            // raised during that disposal, if any, is not reported.
            return (tooltip, new DisposableSource(() =>
            {
                tooltip.Closing -= onClosing;
                disposable.Dispose();
            }));
        }
    }
}
