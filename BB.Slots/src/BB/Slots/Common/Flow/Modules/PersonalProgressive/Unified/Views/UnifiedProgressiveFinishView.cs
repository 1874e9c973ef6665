/*
 * Finds the quest_finish control inside the content once and switches it between its animated and
 * default states.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveFinishView : UnifiedProgressiveWidgetView, IUnifiedProgressiveFinishView
    {
        private readonly IControlComponentHolder _animControl;

        public UnifiedProgressiveFinishView(ContainerNode content)
            : base(content)
        {
            // Looked up in the constructor, so the content passed in must already contain
            // quest_finish.
            _animControl = content.FindById<IControlComponentHolder>("quest_finish");
        }

        /// <summary>
        /// The same state switch as the completion view, but synchronous.
        /// </summary>
        public void ToggleAnimation(bool isAnimated)
        {
            _animControl.ToStateSafe(isAnimated ? "anim" : "default");
        }
    }
}
