/*
 * Ready-to-collect mission tip. Impression and button handling are inherited from
 * ChefRoomMissionReadyToCollectTipControllerBase, so this class only builds the view from its
 * typed model through the view factory.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Analytics;
using Core;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal class ChefRoomMissionReadyToCollectTipController : ChefRoomMissionReadyToCollectTipControllerBase
	{
		private readonly ChefMissionReadyToCollectExternalTipModel _tipModel;
		private readonly IChefTipViewFactory _chefTipViewFactory;

		public ChefRoomMissionReadyToCollectTipController(
			ChefMissionReadyToCollectExternalTipModel tipModel, 
			IChefTipsEventsProducer tipsEventsProducer, 
			IChefAnalytics chefAnalytics, 
			IBingoSession bingoSession, 
			IChefTipViewFactory chefTipViewFactory)
				: base(tipModel, tipsEventsProducer, chefAnalytics, bingoSession)
		{
			// The typed model is stored here because the base holds it only as
			// ChefExternalTipModel.
			_tipModel = tipModel;
			_chefTipViewFactory = chefTipViewFactory;
		}

		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			return _chefTipViewFactory.CreateAsync(_tipModel, StopToken);
		}
	}
}
