/*
 * Wild-reels animation component for the vampire view; it adds nothing to
 * WildReelsAnimationComponent and only passes the views factory to it.
 */
using BB.Slots.Common.Views;
using BB.Slots.Machines.Game782.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components;

namespace BB.Slots.Machines.Game782.Flow.Modules.WildReelsAnimation.Components
{
    internal class TransylvaniaVampireAnimationComponent : WildReelsAnimationComponent<TransylvaniaVampireAnimationView>
    {
        public TransylvaniaVampireAnimationComponent(ISlotViewsFactory slotSceneFactory) : base(slotSceneFactory)
        {
        }
    }
}
