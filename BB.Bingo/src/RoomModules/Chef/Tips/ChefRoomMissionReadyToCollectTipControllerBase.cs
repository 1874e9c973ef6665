/*
 * Shared behaviour for the two ready-to-collect mission tips. The impression is reported as a
 * missions progression ready-to-collect event with the chef, city and round ids, and the button
 * closes the tip with a collect-mission-rewards result for that chef, so subclasses only supply
 * the view.
 */
using BB.Bingo.Common.Session;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Analytics;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal abstract class ChefRoomMissionReadyToCollectTipControllerBase : ChefTipController
	{
		private readonly ChefExternalTipModel _tipModel;
		private readonly IChefAnalytics _chefAnalytics;
		private readonly IBingoSession _bingoSession;

		protected ChefRoomMissionReadyToCollectTipControllerBase(ChefExternalTipModel tipModel, IChefTipsEventsProducer tipsEventsProducer, IChefAnalytics chefAnalytics, IBingoSession bingoSession) : base(tipModel, tipsEventsProducer)
		{
			_tipModel = tipModel;
			_chefAnalytics = chefAnalytics;
			_bingoSession = bingoSession;
		}

		protected override void SendImpression()
		{
			_chefAnalytics.SendBcsMissionsProgressionTipReadyToCollectImpression(_tipModel.ChefId, _bingoSession.City.Id, _bingoSession.Round.Id);
		}

		protected override void OnButtonClicked()
		{
			// ChefRoomTipResultHandler answers this result by requesting the rewards behind a
			// spinner and then showing the tips that come back.
			var result = new ChefTipControllerCollectMissionRewardsResult(_tipModel.ChefId);
			Hide(result);
		}
	}
}
