/*
 * Body for every wheel call: the wheel id added to the authenticated base fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.WheelOfOffers.Api.Dto
{
	public class WooBaseRequest : AuthenticatedRequestBase
	{
		public int wheel_id;
	}
}
