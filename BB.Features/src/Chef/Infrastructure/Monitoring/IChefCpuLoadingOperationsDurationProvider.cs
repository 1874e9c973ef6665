/*
 * Measures CPU-bound chef loading operations: Start, Stop, then read the float from GetDuration.
 */
namespace BB.Features.Chef.Infrastructure.Monitoring
{
	internal interface IChefCpuLoadingOperationsDurationProvider
	{
		float GetDuration();
		void Start();
		void Stop();
	}
}
