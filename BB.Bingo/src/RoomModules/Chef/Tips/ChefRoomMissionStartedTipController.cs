/*
 * Room tip controller for mission started tips. It sends no impression, builds its view from its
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
	internal class ChefRoomMissionStartedTipController : ChefTipController
	{
		private readonly ChefMissionStartedExternalTipModel _tipModel;
		private readonly IChefTipViewFactory _chefTipViewFactory;

		public ChefRoomMissionStartedTipController(ChefMissionStartedExternalTipModel tipModel, IChefTipsEventsProducer tipsEventsProducer, IChefTipViewFactory chefTipViewFactory) : base(tipModel, tipsEventsProducer)
		{
			_tipModel = tipModel;
			_chefTipViewFactory = chefTipViewFactory;
		}

		protected override void SendImpression()
		{
		}

		protected override void OnButtonClicked()
		{
			// ChefRoomTipResultHandler has no case for this result, so the close ends the flow.
			Hide(ChefTipControllerCloseResult.Default);
		}

		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			return _chefTipViewFactory.CreateAsync(_tipModel, StopToken);
		}
	}
}
