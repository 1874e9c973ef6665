/*
 * Registers the factory that builds frame title views, with no lifetime setting.
 */
using BB.Features.Composition.Infra;
using BB.Features.Views.Generic;
using Ioc;

namespace BB.Features.Composition
{
    public class FrameModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container
                .Register<IFrameTitleViewFactory, FrameTitleViewFactory>();
        }
    }
}
