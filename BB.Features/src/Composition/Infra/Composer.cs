/*
 * Applies composition modules to one shared container. Each module registers services on a builder
 * obtained from that container, and the builder is then built. Only after that are modules that
 * also implement the build-aware interface handed the container, so they can resolve what was
 * registered.
 */
using System.Linq;
using Ioc;

namespace BB.Features.Composition.Infra
{
    using System.Collections.Generic;

    public class Composer
    {
        private readonly IContainer _container;

        public Composer(IContainer container)
        {
            _container = container;
        }

        public Composer Compose(IEnumerable<ICompositionModule> modules)
        {
            var container = _container.CreateBuilder();
            // Materialising the sequence once lets it be walked twice, for loading and for
            // notification, without enumerating it again.
            var compositionModules = modules as ICompositionModule[] ?? modules.ToArray();
            foreach (var module in compositionModules)
            {
                module.Load(container);
            }
            container.Build();

            foreach (var module in compositionModules)
            {
                var buildAwareModule = module as ICompositionModuleBuildAware;
                buildAwareModule?.OnBuildComlete(_container);
            }

            return this;
        }

        public Composer Compose(ICompositionModule module)
        {
            var container = _container.CreateBuilder();
            module.Load(container);
            container.Build();
            
            var buildAwareModule = module as ICompositionModuleBuildAware;
            buildAwareModule?.OnBuildComlete(_container);

            return this;
        }
    }
}
