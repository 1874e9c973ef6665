/*
 * Minigame countdown timer with a Hide method. With animation it plays "hide_timer" on the
 * inherited TimerStates holder; without animation it jumps straight to "default".
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using BB.Features.PickPack.Communication.Models;
using BB.Features.Views.Components;

namespace BB.Features.PickPack.Views
{
    
    internal class PickPackTimerCountdownComponent : TimerCountdownComponent, IPickPackTimerCountdownComponent
    {
        public PickPackTimerCountdownComponent(ContainerNode rootNode) : base(rootNode)
        {
        }

        public void Hide(bool withAnimation)
        {
            TimerStates.ToState(withAnimation ? "hide_timer" : "default");
        }
    }
}
