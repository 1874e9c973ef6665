/*
 * Adds doors and piggy control nodes to the wild-reels animation view, which already supplies the
 * cover and reveal animations.
 */
using Monosyne.Scene.V3;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;

namespace BB.Slots.Machines.Game636.Flow.Modules.WildReelsAnimation.Views
{
    internal interface IPiggyBankHeistDoorsAnimationView : IWildReelsAnimationView
    {
        ControlNode DoorsNode { get; }
        ControlNode PiggyNode { get; }
    }
}
