/*
 * Binds faster progression implementations to their interfaces, including interfaces from the
 * collection item, stars and communication areas, so code that resolves those shared interfaces
 * receives the faster progression versions. Only the two repositories carry a lifetime; every
 * other registration uses the container's default.
 */
using BB.Features.FasterProgression.Collections;
using BB.Features.FasterProgression.Collections.Model;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.FasterProgression.Stars;
using BB.Features.FasterProgression.Stars.Model;
using BB.Features.Composition.Infra;
using BB.Features.CollectionItems;
using BB.Features.Communication;
using BB.Features.Stars;
using Ioc;

namespace BB.Features.FasterProgression.Composition
{
    /// <summary>
    /// Registers the faster progression services; the two repositories last for one authenticated
    /// session.
    /// </summary>
    internal class FasterProgressionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IFasterProgressionDataConverter, FasterProgressionDataConverter>();

            builder.Register<IRequestCollector<FasterProgressionCollectionDto>, FasterProgressionCollectionsCollector>();

            // Both collectors and the facade must resolve the same repository instance, so the
            // authenticated scope must be kept.
            builder.Register<IFasterProgressionRepository<FasterProgressionCollection>, FasterProgressionRepository<FasterProgressionCollection>>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<ICollectionItemFilter, Collections.FasterProgressionCollectionItemFilter>();

            // The validator keeps no state beyond its facade and error handler, so the default
            // lifetime is enough for it.
            builder.Register<ICollectionItemValidator, FasterProgressionCollectionItemValidator>();

            builder.Register<IRequestCollector<FasterProgressionStarsProgressDto>, FasterProgressionStarProgressesCollector>();

            // Scoped like the collection repository, so stars progress is shared by every service
            // that resolves it within one authenticated session.
            builder.Register<IFasterProgressionRepository<FasterProgressionStarsProgress>, FasterProgressionRepository<FasterProgressionStarsProgress>>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IFasterProgressionStarsProgressModifier, Stars.FasterProgressionStarsProgressModifier>();

            // The collection item validator registered above depends on this facade for its
            // availability check.
            builder.Register<IFasterProgressionFacade, FasterProgressionFacade>();

            builder.Register<IStarsProgressValidator, FasterProgressionStarsProgressValidator>();
        }
    }
}
