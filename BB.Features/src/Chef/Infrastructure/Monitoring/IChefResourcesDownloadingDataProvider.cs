/*
 * Gathers chef resource downloading data between Start and Stop, read back through GetData.
 */
namespace BB.Features.Chef.Infrastructure.Monitoring
{
	internal interface IChefResourcesDownloadingDataProvider
	{
		ChefResourcesDownloadingData GetData();
		void Start();
		void Stop();
	}
}
