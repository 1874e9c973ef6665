/*
 * Resolves T from the container on every Get call and returns the given default when TryResolve
 * yields null.
 */
using Ioc;

namespace BB.Networking
{
	public class FactoryWithFallback<T>
		where T : class
	{
		private readonly T _defaultValue;
		private readonly IContainer _container;
		
		public FactoryWithFallback(T defaultValue, IContainer container)
		{
			_defaultValue = defaultValue;
			_container = container;
		}

		public T Get() => _container.TryResolve<T>() ?? _defaultValue;
	}
}
