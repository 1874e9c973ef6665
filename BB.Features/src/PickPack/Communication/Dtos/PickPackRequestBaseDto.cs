/*
 * Shared base for pick-pack requests, adding the pick-pack id to an authenticated request.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.PickPack.Communication.Dtos
{
	public class PickPackRequestBaseDto : AuthenticatedRequestBase
	{
		public int pickPackId;
	}
}
