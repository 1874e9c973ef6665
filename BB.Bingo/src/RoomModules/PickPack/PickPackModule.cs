/*
 * Registers the pick-pack module with the container in two stages. Load registers the info
 * provider, the data converter and a module bootstrapper, and hands LoadAtBootstrap to that
 * bootstrapper as its module source rather than calling it. The controllers, views, path resolver
 * and round-summary state registered there are therefore not registered by Load itself. The info
 * provider and the path resolver are each shared within a "Bingo" lifetime scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.PickPack.BuyCardIndicator;
using BB.Bingo.RoomModules.PickPack.Common;
using BB.Bingo.RoomModules.PickPack.PreRound;
using BB.Bingo.RoomModules.PickPack.PreRound.Views;
using BB.Bingo.RoomModules.PickPack.RoundSummary;
using BB.Bingo.RoomModules.PickPack.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.PickPack
{
  public class PickPackModule : ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPickPackInfoProvider>>()
        .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

      // One instance per lifetime scope tagged "Bingo", exposed both as IPickPackInfoProvider and
      // as IModuleCollector, so both lookups inside that scope get the same object.
      builder.Register<IPickPackInfoProvider, PickPackInfoProvider>()
        .As<IModuleCollector>()
        .InstancePerMatchingLifetimeScope("Bingo");

      builder.Register<IPickPackDataConverter, PickPackDataConverter>();
    }

    private static void LoadAtBootstrap(ContainerBuilder builder)
    {
      // The controller's IBingoRoomLayoutView argument is resolved from the registration named
      // "BingoRoomLayout".
      builder.RegisterController<PickPackModuleController>()
        .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

      builder.RegisterController<PickPackBuyCardIndicatorController>();
      
      builder.Register<IModuleControllerFactory, ModuleControllerFactory<PickPackModuleController, IPickPackInfoProvider>>();
      builder.Register<IPickPackViewsFactory, PickPackViewsFactory>();

      // One registration serves five resolver interfaces, so within a "Bingo" scope they all
      // resolve to the same PickPackPathResolver instance.
      builder.Register<PickPackPathResolver>()
        .As<IPickPackPathResolver>()
        .As<IModIdlePathResolver>()
        .As<IModPickPathResolver>()
        .As<IModSoundPathResolver>()
        .As<IModSummaryPathResolver>()
        .InstancePerMatchingLifetimeScope("Bingo");

      // ExternallyOwned means the container does not dispose these views, so whoever uses them
      // must dispose them.
      builder.Register<IPickPackPreRoundBalanceWidgetView, PickPackPreRoundBalanceWidgetView>()
        .ExternallyOwned();
      builder.RegisterController<PickPackPreRoundBalanceWidgetController>();
      
      builder.Register<IRoundSummaryStatesSetFactory, PickPackStatesFactory>();
      builder.Register<PickPackState>();
      builder.Register<IPickPackSummaryAnimView, PickPackSummaryAnimView>()
        .ExternallyOwned();
    }
  }
}
