/*
 * Registers one shared StaticDataStatsMonitor as the static data observer, the stats provider and
 * an error reporter. All three roles therefore share the same stored timestamp and error flag.
 */
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling.ErrorReporter;
using Ioc;

namespace BB.Features.LaunchFromCache.Composition
{
	public class LaunchFromCacheConfiguredModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container
				.Register<StaticDataStatsMonitor>()
				.As<IStaticDataObserver>()
				.As<IStaticDataStatsProvider>()
				.As<IErrorReporter>()
				.SingleInstance();
		}
	}
}
