/*
 * Shows a Chef dish tip inside the bingo room by filling in ChefTipController's hooks. Opening the
 * tip sends a room impression with the tip model, the current city id and the round id. The tip
 * view is built by the view factory with the Room owner and the controller's StopToken, and the
 * button hides the tip with a result naming the dish.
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
using Monosyne;

namespace BB.Bingo.RoomModules.Chef.Tips
{
    internal class ChefRoomDishTipController : ChefTipController
    {
        private readonly ChefDishExternalTipModel _tipModel;
        private readonly IBingoSession _bingoSession;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefTipViewFactory _chefTipViewFactory;

        public ChefRoomDishTipController(
            ChefDishExternalTipModel tipModel,
            IChefTipsEventsProducer tipsEventsProducer,
            IBingoSession bingoSession,
            IChefAnalytics chefAnalytics,
            IChefTipViewFactory chefTipViewFactory)
        : base(tipModel, tipsEventsProducer)
        {
            _tipModel = tipModel;
            _bingoSession = bingoSession;
            _chefAnalytics = chefAnalytics;
            _chefTipViewFactory = chefTipViewFactory;
        }

        protected override void SendImpression() => _chefAnalytics.SendRoomTipOpenedImpression(_tipModel, _bingoSession.City.Id, _bingoSession.Round.Id);

        protected override void OnButtonClicked()
        {
            // The result carries both the chef id and the dish id from the tip model and is handed
            // to Hide.
            var result = new ChefTipControllerOpenDishResult(_tipModel.ChefId, _tipModel.Dish.Id);
            Hide(result);
        }

        protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync() => _chefTipViewFactory.CreateAsync(_tipModel, ChefTipOwner.Room, StopToken);
    }
}
