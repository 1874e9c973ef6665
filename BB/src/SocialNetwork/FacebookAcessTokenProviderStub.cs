/*
 * Implements the token provider with an already completed task and fixed result.
 */
using System.Threading.Tasks;

namespace BB.SocialNetwork
{
	public class FacebookAcessTokenProviderStub : IFacebookAcessTokenProvider
	{
		public Task<string> GetCurrentAcessTokenAsync()
		{
			return Task.FromResult(string.Empty);
		}
	}
}
