/*
 * Maps a name to a string for four sources: marketing assets, general assets, promo assets and
 * videos.
 */
namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemUriResolver
	{
		string ResolveMarketingAsset(string name);
		string ResolveAsset(string name);
		string ResolvePromoAsset(string name);
		string ResolveVideo(string name);
	}
}
