/*
 * Registers the request-id services: one shared counter and generator, two user-id sources stored
 * under keys, and two request-id providers that differ only in which user-id source they receive.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Ruid.Composition
{
    internal class RuidModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IRequestsCounter, RequestsCounter>().SingleInstance();

            // The random source is a single instance, so every id built from it carries the same
            // user part for as long as the container lives.
            builder.Register<IUserIdProvider, RandomUserIdProvider>().Keyed("RandomUserIdProvider")
                .SingleInstance();
            // The session-based source lives once per lifetime scope tagged Authenticated, so
            // resolving it requires such a scope.
            builder.Register<IUserIdProvider, FromServerSessionUserIdProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .Keyed("FromServerSessionUserIdProvider");

            builder.Register<IRuidHashGenerator, RuidHashGenerator>();

            // The timestamp is read once, when this registration runs, and becomes the leading
            // part of every id.
            builder.Register<IRuidGenerator, RuidGenerator>().WithParameter(new TypedParameter(typeof(long), Time.UnixTimestamp))
                .SingleInstance();
            // This keyed provider gets the random user id, while the unkeyed default below gets
            // the server session id.
            builder.Register<IRuidProvider, RuidProvider>().Keyed("StaticDataServiceKey")
                .WithParameter(new ResolvedParameter(typeof(IUserIdProvider), "RandomUserIdProvider"));
            builder.Register<IRuidProvider, RuidProvider>()
                .WithParameter(new ResolvedParameter(typeof(IUserIdProvider), "FromServerSessionUserIdProvider"));
        }
    }
}
