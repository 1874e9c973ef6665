/*
 * Empty ping response body, returned inside the raw ApiResponse by the health ping.
 */
namespace BB.Features.Communication.Health.Model
{
	public class PingResponse
	{
		public PingResponse()
		{
			
		}
	}
}
