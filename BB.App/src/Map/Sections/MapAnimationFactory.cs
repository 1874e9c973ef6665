/*
 * Builds animations by running each context's stored resolve function against the injected
 * container.
 */
using Core.Utils;
using Ioc;

namespace BB.App.Map.Sections
{
	public class MapAnimationFactory : IMapAnimationFactory
	{
		private readonly IContainer _container;

		public MapAnimationFactory(IContainer container)
		{
			_container = container;
		}

		public IMapAnimation Create(MapAnimationContext context)
		{
			return context.ResolveFunction(_container);
		}
	}
}
