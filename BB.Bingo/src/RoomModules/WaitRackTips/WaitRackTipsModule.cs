/*
 * Registers the wait-rack tips module in the IoC container in two stages. Load registers the
 * bootstrapper, the info provider, the data converter, the API and the communication service. The
 * bootstrapper receives LoadAtBootstrap as a ModuleSource, and that method registers the
 * controllers, path resolver, views factory and views.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.WaitRackTips.Common;
using BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Api;
using BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Services;
using BB.Bingo.RoomModules.WaitRackTips.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.WaitRackTips
{
	public class WaitRackTipsModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<IWaitRackTipsInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
			// One instance per "Bingo" scope, shared as collector and info provider, so the model
			// stored by Collect is the one the controllers read.
			builder.Register<WaitRackTipsInfoProvider>()
				.As<IModuleCollector>()
				.As<IWaitRackTipsInfoProvider>()
				.InstancePerMatchingLifetimeScope("Bingo");
			builder.Register<IWaitRackTipsDataConverter, WaitRackTipsDataConverter>();
			builder.Register<IWaitRackTipsApi, WaitRackTipsApi>();
			builder.Register<IWaitRackTipsCommunicationService, WaitRackTipsCommunicationService>();
		}

		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			builder.RegisterController<WaitRackTipsModuleController>()
				.WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<WaitRackTipsModuleController, IWaitRackTipsInfoProvider>>();
			builder.Register<WaitRackTipsPathResolver>().As<IWaitRackTipsPathResolver>()
				.InstancePerMatchingLifetimeScope("Bingo");
			// ExternallyOwned means the container does not dispose tip views.
			// WaitRackTipsController disposes them in ClearTips.
			builder.Register<IWaitRackTip, WaitRackTip>().ExternallyOwned();
			builder.Register<IWaitRackTipsViewsFactory, WaitRackTipsViewsFactory>();
			builder.RegisterController<WaitRackTipsController>();
			// The carousel view is disposed by WaitRackTipsController in OnStop, not by the
			// container.
			builder.Register<IWaitRackTipsView, WaitRackTipsView>().ExternallyOwned();
		}
	}
}
