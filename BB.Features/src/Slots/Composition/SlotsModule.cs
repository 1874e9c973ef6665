/*
 * Registers the slots services with the IoC container: the pending-rewards command, an impressions
 * counter held per Authenticated scope, and the controller and factory that decorate the level-up
 * popup in the slots room.
 */
using BB.Features.Composition.Infra;
using BB.Features.LevelUp.Infrastructure;
using Ioc;

namespace BB.Features.Slots.Composition
{
  public class SlotsModule : ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      builder.Register<IHandlePendingSlotsRewardsCommand, HandlePendingSlotsRewardsCommand>();
      // There is one instance per lifetime scope tagged Authenticated. Every resolve within that
      // scope shares one count, and a new scope starts again from zero.
      builder.Register<ISlotsFreeSpinsImpressionsCountProvider, SlotsFreeSpinsImpressionsCountProvider>()
        .InstancePerMatchingLifetimeScope("Authenticated");
      
      builder.RegisterController<SlotsRoomLevelUpDecorationController>();
      // The factory creates SlotsRoomLevelUpDecorationController through the controller command,
      // which is why that controller is registered on the line above.
      builder.Register<ILevelUpPopupDecorationFactory, SlotsRoomLevelUpDecorationFactory>();
    }
  }
}
