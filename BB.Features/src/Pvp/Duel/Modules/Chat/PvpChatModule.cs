/*
 * Registers the chat module in the container. LoadInternal adds the keyed controller factory and
 * two chat message components, one bound to the player's container node and one to the opponent's.
 * LoadAtBootstrapInternal adds the shared messages list and the two chat controllers, and each
 * controller resolves its own component by name.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Chat.Controllers;
using BB.Features.Pvp.Duel.Modules.Chat.Layout;
using Ioc;

namespace BB.Features.Pvp.Duel.Modules.Chat
{
    internal class PvpChatModule : PvpModuleBase<PvpChatModuleController, PvpChatModuleCollector, IPvpChatModuleInfoProvider>
    {
        public override string ModuleId => "PvpChatModule";

        protected override void LoadInternal(ContainerBuilder builder)
        {
            // Keyed by ModuleId, which is the same string the collector puts into PvpModuleInfo.
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpChatModuleController>>()
                .Keyed(ModuleId);

            // The string parameter is the container node id that PvpChatMessageComponent.Setup
            // looks up. "UserChat" is the name this registration is resolved by.
            RegisterDuelComponent<PvpChatMessageComponent>(builder, "UserChat")
                .WithParameter(new TypedParameter(typeof(string), "player_chat_cont"));

            RegisterDuelComponent<PvpChatMessageComponent>(builder, "OpponentChat")
                .WithParameter(new TypedParameter(typeof(string), "opponent_chat_cont"));
        }

        protected override void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            // One list instance per lifetime scope, reachable both as the list interface and as a
            // duel component.
            builder.Register<PvpChatMessagesListComponent>()
                .As<IPvpChatMessagesListComponent>()
                .As<IPvpDuelComponent>()
                .InstancePerLifetimeScope();

            // The named parameters pair each controller with its own component, so opponent
            // messages play in the opponent container and never in the player's.
            builder.RegisterController<PvpUserChatController>()
                .WithResolveNamedParameter(typeof(IPvpChatMessageComponent), "UserChat");

            builder.RegisterController<PvpOpponentChatController>()
                .WithResolveNamedParameter(typeof(IPvpChatMessageComponent), "OpponentChat");
        }
    }
}
