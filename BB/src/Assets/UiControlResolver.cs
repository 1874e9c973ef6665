/*
 * Builds UI controls by resolving from the IoC container a factory delegate that takes the root
 * container node and content manager. Components other than ContainerNode get
 * NotSupportedException; any failure in resolving or invoking the factory is wrapped in
 * ControlResolvingException naming the requested type.
 */
using System;
using ContentSystem.Scenes;
using Ioc;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Assets
{
	public class UiControlResolver : IUiControlResolver
	{
		private readonly IContainer _resolver;

		public UiControlResolver(IContainer resolver)
		{
			_resolver = resolver;
		}

		public T Resolve<T>(GameComponent gameComponent, IHierarchicContentManager contentManager)
		{
			if (!(gameComponent is ContainerNode rootNode))
				throw new NotSupportedException();

			try
			{
				return _resolver.Resolve<Func<ContainerNode, IHierarchicContentManager, T>>()(rootNode, contentManager);
			}
			catch (Exception ex)
			{
				throw new ControlResolvingException($"Couldn't resolve {typeof(T).FullName}", ex);
			}
		}
	}
}
