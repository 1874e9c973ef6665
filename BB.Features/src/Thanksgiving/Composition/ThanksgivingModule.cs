/*
 * Registers the Thanksgiving reward view factory and its path resolver with the container; the
 * factory's constructor depends on the resolver registered here.
 */
using BB.Features.Composition.Infra;
using BB.Features.Thanksgiving.Common;
using Ioc;

namespace BB.Features.Thanksgiving.Composition
{
  internal class ThanksgivingModule: ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      builder.Register<IThanksgivingRewardViewFactory, ThanksgivingRewardViewFactory>();
      builder.Register<IThanksgivingPathResolver, ThanksgivingPathResolver>();
    }
  }
}
