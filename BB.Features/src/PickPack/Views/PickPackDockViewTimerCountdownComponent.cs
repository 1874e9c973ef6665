/*
 * Dock countdown timer that, after the base end-of-timer handling, sets the rotation holder to its
 * static state and the packs holder back to default. It looks up "packs_cont" on its own, the same
 * id PickPackDockView uses for its pack states.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.PickPack.Views
{
    internal class PickPackDockViewTimerCountdownComponent : TimerCountdownComponent
    {
        private readonly IControlComponentHolder _rotationStates;
        private readonly IControlComponentHolder _packStates;

        public PickPackDockViewTimerCountdownComponent(ContainerNode rootNode) : base(rootNode)
        {
            _rotationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rotation_cont");
            _packStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("packs_cont");
        }
        
        public override void OnEnded()
        {
            // The base runs first, so these two states are applied after anything it sets when the
            // timer ends.
            base.OnEnded();
            _rotationStates.ToState("timer_static");
            _packStates.ToState("default");
        }
    }
}
