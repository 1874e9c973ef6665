/*
 * Wires the cat feature. A single resolver registration serves both IBlitzyFortuneCatPathResolver
 * and IBlitzyFortuneBundleIdProvider, and a factory builds cat views. CatView is registered as
 * externally owned, and CatController disposes it itself in OnDispose.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Composition
{
    internal class CatModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<CatController>();
            
            container.Register<BlitzyFortuneCatPathResolver>()
                .As<IBlitzyFortuneCatPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();
            
            container.Register<ICatViewFactory, CatViewFactory>();
            
            container.Register<ICatView, CatView>()
                .ExternallyOwned();
        }
    }
}
