/*
 * Carries a link-action handler's decision: how the parent popup should behave, a deferred task
 * that gives the action's outcome, and an optional error context. Shared static instances cover
 * the common outcomes that have nothing to await. The WithError factories copy one of them into a
 * new object so an error can be attached without changing the shared instance.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class LinkActionHandlingResult
    {
        public readonly LinkActionParentPopupBehavior ParentPopupBehavior;
        /// <summary>
        /// A factory, not a started task. Callers invoke it to start or await the work, and each
        /// shared instance returns an already completed task.
        /// </summary>
        public readonly Func<Task> Result;
        /// <summary>
        /// Only the WithError factories set this. The constructor leaves it null, which
        /// LinkActionProcessor reads as no error.
        /// </summary>
        public Model.LinkActionErrorContext ErrorContext { get; private set; }

        public LinkActionHandlingResult(LinkActionParentPopupBehavior parentPopupBehavior, Func<Task> result)
        {
            ParentPopupBehavior = parentPopupBehavior;
            Result = result;
        }

        public static readonly LinkActionHandlingResult NotHandledResult =
            new LinkActionHandlingResult(LinkActionParentPopupBehavior.Nothing, () => Task.CompletedTask);

        /// <summary>
        /// Interrupt behaviour with nothing to await. MapMilestoneNavigationHandler returns it
        /// after it has already dispatched its event.
        /// </summary>
        public static readonly LinkActionHandlingResult NotAwaitableResult =
            new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () => Task.CompletedTask);

        public static readonly LinkActionHandlingResult CloseResult =
            new LinkActionHandlingResult(LinkActionParentPopupBehavior.Close, () => Task.CompletedTask);

        public static LinkActionHandlingResult NotHandledResultWithError(Model.LinkActionErrorContext errorContext)
        {
            // A new object is built because setting ErrorContext on the static NotHandledResult
            // would carry the error into every later use of it.
            var result = new LinkActionHandlingResult(NotHandledResult.ParentPopupBehavior, NotHandledResult.Result);
            result.ErrorContext = errorContext;
            return result;
        }

        public static LinkActionHandlingResult CloseResultWithError(Model.LinkActionErrorContext errorContext)
        {
            var result = new LinkActionHandlingResult(CloseResult.ParentPopupBehavior, CloseResult.Result);
            result.ErrorContext = errorContext;
            return result;
        }
    }
}
