/*
 * Authenticated request payload that carries the name of a single tip.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Api
{
	public class WaitRackTipRequest : AuthenticatedRequestBase
	{
		public string tipName;
	}
}
