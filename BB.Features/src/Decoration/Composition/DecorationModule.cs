/*
 * Registers the decoration services: two path resolvers under one interface, the finder that
 * receives them as an array and tries them in order until one returns a path, and the lobby
 * decorator that uses the finder.
 */
using BB.Features.Composition.Infra;
using BB.Features.Decoration.Christmas;
using BB.Features.Decoration.FeaturedSystemConfiguration;
using Ioc;

namespace BB.Features.Decoration.Composition
{
    internal class DecorationModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ILobbyViewDecoratorPathResolver, ChristmasViewDecoratorPathResolver>();
            builder.Register<ILobbyViewDecoratorPathResolver, FeaturedSystemConfigViewDecoratorPathResolver>();
            builder.Register<ILobbyViewDecoratorPathFinder, LobbyViewDecoratorPathFinder>();
            builder.Register<IViewDecorator, LobbyViewDecorator>();
        }
    }
}
