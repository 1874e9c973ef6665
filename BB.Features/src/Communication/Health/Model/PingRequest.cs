/*
 * Authenticated ping request with no fields beyond those it inherits.
 */
namespace BB.Features.Communication.Health.Model
{
	public class PingRequest : Common.Model.AuthenticatedRequestBase
	{
		public PingRequest()
		{
			
		}
	}
}
