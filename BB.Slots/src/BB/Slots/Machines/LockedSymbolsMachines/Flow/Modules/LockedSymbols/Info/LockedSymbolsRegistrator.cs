/*
 * Module registrator for the locked-symbols feature. It adds the bonus-spins framework component
 * and binds the locked-cells repository and the reel-stop animation behavior to their interfaces,
 * so code resolving those interfaces gets the locked-symbols implementations.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels.AnimationBehaviors;
using BB.Slots.Common.Reels.LockedSymbols;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Info;

using Components;

internal class LockedSymbolsRegistrator : DefaultModuleRegistrator<LockedSymbolsModuleComponent>
{
    public override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
    {
        registrar.Register<LockedSymbolsBonusSpinsComponent>();
    }

    public override void RegisterServices(SlotServiceRegistrar registrar)
    {
        registrar.RegisterService<ILockedCellsRepository, LockedCellsRepository>();
        registrar.RegisterService<IReelStopAnimationBehavior, LockedSymbolsAnimationBehavior>();
    }
}
