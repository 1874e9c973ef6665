/*
 * Room tip controller for mission progression tips. It reports no impression, builds its view from
 * its typed model through the view factory, and its button closes the tip with the default close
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
	internal class ChefRoomMissionProgressionTipController : ChefTipController
	{
		private readonly ChefMissionProgressionExternalTipModel _tipModel;
		private readonly IChefTipViewFactory _chefTipViewFactory;

		public ChefRoomMissionProgressionTipController(ChefMissionProgressionExternalTipModel tipModel, IChefTipsEventsProducer tipsEventsProducer, IChefTipViewFactory chefTipViewFactory) : base(tipModel, tipsEventsProducer)
		{
			_tipModel = tipModel;
			_chefTipViewFactory = chefTipViewFactory;
		}
		
		/// <summary>
		/// Left empty, so this tip sends no analytics impression.
		/// </summary>
		protected override void SendImpression()
		{
		}

		protected override void OnButtonClicked()
		{
			// ChefRoomTipResultHandler has no case for this result, so nothing follows the close.
			Hide(ChefTipControllerCloseResult.Default);
		}
		
		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			return _chefTipViewFactory.CreateAsync(_tipModel, StopToken);
		}
	}
}
