/*
 * Sets or clears the workflow manager's map-scrolling block when executed. Because the constructor
 * is private, instances come only from the static Disable and Enable factories.
 */
using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using Core.Utils;

namespace BB.App.Tutorial.Common.Steps
{
    public class ToggleMapScrollingStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        private readonly bool _isEnabled;

        private ToggleMapScrollingStep(TutorialStepId id, bool isEnabled) : base(id)
        {
            _isEnabled = isEnabled;
        }

        public override Task ExecuteAsync(IMapTutorialStepsContext context)
        {
            // Enable stores true and clears the block, while Disable stores false and sets it. The
            // step finishes synchronously.
            context.WorkflowManager.IsMapScrollingBlocked = !_isEnabled;
            return TaskUtils.CompletedTask;
        }

        public static ToggleMapScrollingStep Disable(TutorialStepId id) => new ToggleMapScrollingStep(id, false);

        public static ToggleMapScrollingStep Enable(TutorialStepId id) => new ToggleMapScrollingStep(id, true);

        /// <summary>
        /// The slots map tutorial's form: a step of no id of its own.
        /// </summary>
        public static ToggleMapScrollingStep Disable() => Disable(TutorialStepId.Undefined);

        /// <summary>
        /// Enable counterpart of the parameterless Disable, using TutorialStepId.Undefined.
        /// </summary>
        public static ToggleMapScrollingStep Enable() => Enable(TutorialStepId.Undefined);
    }
}
