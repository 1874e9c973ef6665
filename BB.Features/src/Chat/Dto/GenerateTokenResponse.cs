/*
 * Response carrying the session token produced by a generate-token call.
 */
namespace BB.Features.Chat.Dto
{
	public class GenerateTokenResponse
	{
		public string sessionToken;
	}
}
