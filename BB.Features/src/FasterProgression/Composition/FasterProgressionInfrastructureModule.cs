/*
 * Composition module that registers the faster-progression request collector and its data
 * converter. The collector later loads FasterProgressionModule itself once data arrives.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Infrastructure;
using Ioc;

namespace BB.Features.FasterProgression.Composition
{
  internal class FasterProgressionInfrastructureModule : ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      builder.Register<IRequestCollector<FasterProgressionDto>, FasterProgressionCollector>();
      builder.Register<IFasterProgressionDataConverter, FasterProgressionDataConverter>();
    }
  }
}
