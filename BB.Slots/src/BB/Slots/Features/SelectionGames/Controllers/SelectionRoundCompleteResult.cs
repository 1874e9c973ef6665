/*
 * Round result holding every spin response of the round. The last response supplies the jackpot
 * feed post, which is the first brag info of the pick game win type.
 */
using System.Linq;
using BB.Controllers;
using BB.Features.Feed.Model;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.SelectionGames.Controllers
{
	internal class SelectionRoundCompleteResult : SelectionRoundResultBase
	{
		public readonly SpinResultModel[] Responses;

		public SpinResultModel LastResponse => Responses.Last();
		/// <summary>
		/// Null when the last response has no actions, no brag info action, or no brag info of the
		/// pick game win type.
		/// </summary>
		public FeedpostModel JackpotFeedPostModel => LastResponse.Actions?.BragInfoAction?.BragInfo.Where(b => b.Type == FeedpostEventType.PickGameWin).FirstOrDefault();

		public SelectionRoundCompleteResult(SpinResultModel[] responses, ControllerBase controller)
			: base(controller)
		{
			Responses = responses;
		}
	}
}
