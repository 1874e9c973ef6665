/*
 * Room tip controller for garden tips. It reports an impression with the session's city and round
 * ids, builds its view through the tip view factory as an in-room tip, and on button press closes
 * with a result that ChefRoomTipResultHandler turns into opening the chef's garden screen.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Analytics;
using Core;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal class ChefRoomGardenTipController : ChefTipController
	{
		private readonly ChefGardenExternalTipModel _tipModel;
		private readonly IBingoSession _bingoSession;
		private readonly IChefAnalytics _chefAnalytics;
		private readonly IChefTipViewFactory _chefTipViewFactory;

		public ChefRoomGardenTipController(ChefGardenExternalTipModel tipModel, IChefTipsEventsProducer tipsEventsProducer, IBingoSession bingoSession, IChefAnalytics chefAnalytics, IChefTipViewFactory chefTipViewFactory) : base(tipModel, tipsEventsProducer)
		{
			_tipModel = tipModel;
			_bingoSession = bingoSession;
			_chefAnalytics = chefAnalytics;
			_chefTipViewFactory = chefTipViewFactory;
		}
		
		protected override void SendImpression()
		{
			// City and Round are read from the session at impression time, so both must be set
			// when the tip is shown.
			_chefAnalytics.SendRoomTipOpenedImpression(_tipModel, _bingoSession.City.Id, _bingoSession.Round.Id);
		}

		protected override void OnButtonClicked()
		{
			var result = new ChefTipControllerOpenGardenResult(_tipModel.ChefId);
			Hide(result);
		}
		
		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			// Unlike the mission tip controllers, this one passes ChefTipOwner.InRoom to the
			// factory.
			return _chefTipViewFactory.CreateAsync(_tipModel, ChefTipOwner.InRoom, StopToken);
		}
	}
}
