/*
 * Composition module that registers, in the container builder, the ordered check updates response
 * processor and the game feature check updates processor against their interfaces.
 */
using Ioc;

namespace BB.Features.Communication.OrderedCheckUpdates.Composition
{
	public class OrderedCheckUpdatesResponseProcessorModule : BB.Features.Composition.Infra.ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<ICheckUpdatesResponseProcessor, OrderedCheckUpdatesResponseProcessor>();
			builder.Register<GameFeature.IGameFeatureCheckUpdatesProcessor, GameFeature.GameFeatureCheckUpdatesProcessor>();
		}
	}
}
