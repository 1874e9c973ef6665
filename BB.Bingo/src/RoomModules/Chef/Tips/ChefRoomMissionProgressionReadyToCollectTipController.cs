/*
 * Ready-to-collect tip for mission progression. The impression and the button behaviour come from
 * ChefRoomMissionReadyToCollectTipControllerBase, so this class only builds the view from its own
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
	internal class ChefRoomMissionProgressionReadyToCollectTipController : ChefRoomMissionReadyToCollectTipControllerBase
	{
		private readonly ChefMissionProgressionReadyToCollectExternalTipModel _tipModel;
		private readonly IChefTipViewFactory _chefTipViewFactory;

		public ChefRoomMissionProgressionReadyToCollectTipController(
			ChefMissionProgressionReadyToCollectExternalTipModel tipModel, 
			IChefTipsEventsProducer tipsEventsProducer, 
			IChefAnalytics chefAnalytics, 
			IBingoSession bingoSession, 
			IChefTipViewFactory chefTipViewFactory)
				: base(tipModel, tipsEventsProducer, chefAnalytics, bingoSession)
		{
			// The base keeps the model only as ChefExternalTipModel, so the typed copy is stored
			// here for the factory call.
			_tipModel = tipModel;
			_chefTipViewFactory = chefTipViewFactory;
		}

		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			return _chefTipViewFactory.CreateAsync(_tipModel, StopToken);
		}
	}
}
