/*
 * Exposes the node that flying items aim at and replays a hit animation on the "target_hit"
 * control each time something arrives.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveFlyTargetView : UnifiedProgressiveWidgetView, IUnifiedProgressiveFlyTargetView
    {
        private readonly IControlComponentHolder _hitControl;

        public UnifiedProgressiveFlyTargetView(ContainerNode content)
            : base(content)
        {
            Target = content.FindById("fly_target");
            _hitControl = content.FindById<IControlComponentHolder>("target_hit");
        }

        public AbstractNode Target { get; }

        public void AnimateHit()
        {
            // Switching to default first means the anim state is entered anew on every hit, even
            // when the control already sits in anim.
            _hitControl.ToStateSafe("default");
            _hitControl.ToStateSafe("anim");
        }
    }
}
