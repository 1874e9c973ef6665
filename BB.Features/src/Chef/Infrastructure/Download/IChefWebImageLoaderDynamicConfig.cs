/*
 * Dynamic config flag: whether the chef web image loader keeps connections alive.
 */
namespace BB.Features.Chef.Infrastructure.Download
{
	public interface IChefWebImageLoaderDynamicConfig
	{
		bool ConnectionKeepAlive { get; }
	}
}
