/*
 * Holds one static-data version string in memory; the container shares a single instance of it.
 */
namespace BB.Features.StaticDataCache
{
	public class StaticDataVersionRepository : IStaticDataVersionRepository
	{
		public string Version { get; set; }
	}
}
