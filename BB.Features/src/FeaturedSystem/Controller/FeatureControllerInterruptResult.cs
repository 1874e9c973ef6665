/*
 * Result produced by an interrupt. Closed is always false, and it holds the function that creates
 * the task to run next; Interrupt supplies one returning a completed task.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.FeaturedSystem.Controller
{
    public class FeatureControllerInterruptResult : FeatureControllerResult
    {
        public readonly Func<Task> ContinuationTaskFunc;

        public FeatureControllerInterruptResult(Func<Task> continuationTaskFunc) : base(false)
        {
            ContinuationTaskFunc = continuationTaskFunc;
        }
    }
}
