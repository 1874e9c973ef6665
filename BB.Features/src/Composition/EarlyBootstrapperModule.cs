/*
 * Puts objects that the early bootstrapper built before the container existed into the container
 * as ready instances. These are its Directories, which DirectoriesModule resolves, and its App,
 * exposed as both IApp and IBingoApp.
 */
using BB.Features.Bootstrap;
using BB.Features.Composition.Infra;
using Core;
using Core.App;
using Ioc;

namespace BB.Features.Composition
{
    public class EarlyBootstrapperModule : ICompositionModule
    {
        private readonly EarlyBootstrapper _earlyBootstrapper;

        public EarlyBootstrapperModule(EarlyBootstrapper earlyBootstrapper)
        {
            _earlyBootstrapper = earlyBootstrapper;
        }

        public void Load(ContainerBuilder container)
        {
            container
                .RegisterInstance(_earlyBootstrapper.Directories);

            container
                .RegisterInstance(_earlyBootstrapper.App)
                .As<IApp>()
                .As<IBingoApp>();
        }
    }
}
