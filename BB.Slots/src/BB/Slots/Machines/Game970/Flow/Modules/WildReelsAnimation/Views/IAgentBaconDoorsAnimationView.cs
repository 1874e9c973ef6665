/*
 * Same shape as the Game636 doors view: doors and piggy control nodes added to the wild-reels
 * animation view.
 */
using Monosyne.Scene.V3;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;

namespace BB.Slots.Machines.Game970.Flow.Modules.WildReelsAnimation.Views
{
    internal interface IAgentBaconDoorsAnimationView : IWildReelsAnimationView
    {
        ControlNode DoorsNode { get; }
        ControlNode PiggyNode { get; }
    }
}
