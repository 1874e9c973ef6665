/*
 * Registers the second-chance module with the container in two stages. Load registers a module
 * bootstrapper for ISecondChanceInfoProvider and hands it LoadAtBootstrap as a deferred
 * registration source. It also registers one SecondChanceInfoProvider per "Bingo"-tagged lifetime
 * scope. LoadAtBootstrap then adds the controller factory, the module and badge controllers, both
 * badge views and the views factory.
 */
using System;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomModules.SecondChance.Common;
using BB.Bingo.RoomModules.SecondChance.PreRoundBadge;
using BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.SecondChance
{
	internal class SecondChanceModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<ISecondChanceInfoProvider>>().WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(new Action<ContainerBuilder>(SecondChanceModule.LoadAtBootstrap))));
			// One registration exposes two interfaces, so within a scope the collector that fills
			// the provider and the consumers that read it share the same instance.
			builder.Register<SecondChanceInfoProvider>().As<ISecondChanceInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope(new object[]
			{
				"Bingo"
			});
		}

		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<SecondChanceModuleController, ISecondChanceInfoProvider>>();
			builder.RegisterController<SecondChanceModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
			builder.RegisterController<SecondChanceBadgeController>();
			builder.RegisterContentView<ISecondChanceBadgeView, SecondChanceBadgeView>().AsSelf();
			builder.RegisterContentView<ISecondChanceBadgeView, SecondChanceBffBadgeView>().AsSelf();
			builder.Register<ISecondChanceViewsFactory, SecondChanceViewsFactory>();
		}
	}
}
