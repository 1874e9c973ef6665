/*
 * Measures chef API request time: Start, Stop, then read the float from GetDuration.
 */
namespace BB.Features.Chef.Infrastructure.Monitoring
{
	internal interface IChefApiRequestsExecutionDurationProvider
	{
		float GetDuration();
		void Start();
		void Stop();
	}
}
