/*
 * Resolves a splash asset name to its URL string.
 */
namespace BB.Features.Splash
{
	public interface ISplashUriResolver
	{
		string ResolveSplashAssetUrl(string asset);
	}
}
