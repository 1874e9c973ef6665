/*
 * Gets the current Facebook access token as a string, asynchronously.
 */
using System.Threading.Tasks;

namespace BB.SocialNetwork
{
	public interface IFacebookAcessTokenProvider
	{
		Task<string> GetCurrentAcessTokenAsync();
	}
}
