/*
 * Registers VipUiSettings as the IVipUiSettings implementation in the container.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.VipUi.Composition
{
    public class VipUiModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IVipUiSettings, VipUiSettings>();
        }
    }
}
