/*
 * Registers the balloons path resolver and the reward view factory against their interfaces, so
 * other code asks for the interfaces.
 */
namespace BB.Features.Balloons.Composition
{
    using Balloons.Common;
    using BB.Features.Composition.Infra;
    using Ioc;

    internal class BalloonsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IBalloonsPathResolver, BalloonsPathResolver>();
            builder.Register<IBalloonsRewardViewFactory, BalloonsRewardViewFactory>();
        }
    }
}
