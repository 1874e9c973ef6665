/*
 * Chef loading monitoring that is begun with Start and ended through IDisposable.
 */
using System;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
	public interface IChefLoadingMonitoringService : IDisposable
	{
		void Start();
	}
}
