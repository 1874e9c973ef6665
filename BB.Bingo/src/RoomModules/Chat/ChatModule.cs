/*
 * Registers the chat module directly in Load, with no deferred bootstrap stage. It adds a
 * controller factory, the controller bound to the named "BingoRoomLayout" view, and one
 * ChatInfoProvider per "Bingo" scope, exposed both as itself and as a module collector.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.Chat.Common;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Chat
{
	internal class ChatModule : ICompositionModule
	{
		public void Load(Ioc.ContainerBuilder builder)
		{
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<ChatModuleController, ChatInfoProvider>>();
			builder.RegisterController<ChatModuleController>()
				.WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
			builder.Register<ChatInfoProvider>()
				.AsSelf()
				.As<IModuleCollector>()
				.InstancePerMatchingLifetimeScope("Bingo");
		}
	}
}
