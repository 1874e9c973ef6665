/*
 * Room tip controller for mission cool-off tips. It sends no impression, builds its view from its
 * typed model through the view factory, and its button only closes the tip with the default close
 * result.
 */
using System.Threading.Tasks;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using Core;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal class ChefRoomMissionCoolOffTipController : ChefTipController
	{
		private readonly ChefMissionCoolOffExternalTipModel _tipModel;
		private readonly IChefTipViewFactory _chefTipViewFactory;

		public ChefRoomMissionCoolOffTipController(ChefMissionCoolOffExternalTipModel tipModel, IChefTipsEventsProducer tipsEventsProducer, IChefTipViewFactory chefTipViewFactory) : base(tipModel, tipsEventsProducer)
		{
			_tipModel = tipModel;
			_chefTipViewFactory = chefTipViewFactory;
		}
		
		protected override void SendImpression()
		{
		}

		protected override void OnButtonClicked()
		{
			// ChefRoomTipResultHandler has no case for this result, so handling it finishes with
			// nothing more done.
			Hide(ChefTipControllerCloseResult.Default);
		}
		
		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			return _chefTipViewFactory.CreateAsync(_tipModel, StopToken);
		}
	}
}
