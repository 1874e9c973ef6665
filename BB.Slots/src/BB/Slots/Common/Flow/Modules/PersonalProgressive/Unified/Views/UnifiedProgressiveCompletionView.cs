/*
 * Switches a progressive completion widget's control between its animated and default states and
 * returns a task for the caller to await.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveCompletionView : UnifiedProgressiveWidgetView, IUnifiedProgressiveCompletionView
    {
        /// <summary>
        /// The control is kept here because the state switch needs the ControlNode itself.
        /// </summary>
        private readonly ControlNode _control;

        public UnifiedProgressiveCompletionView(ControlNode control)
            : base(control)
        {
            _control = control;
        }

        public Task ToggleAsync(bool isEnabled)
        {
            // Enabled plays the "anim" state; disabled returns to "default".
            return _control.ToStateSafeAsync(isEnabled ? "anim" : "default");
        }
    }
}
