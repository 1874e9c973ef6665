/*
 * Provides the purchase rack's wait tab by extending WaitRackControllerBase with a tips view. The
 * tips view is created through the UI factory and scaled to the canvas. It is added to the canvas
 * before the base start logic runs and removed only after the base stop logic has run.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Features.Communication;
using Monosyne.Renderers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Wait
{
    internal class WaitRackController : WaitRackControllerBase
    {
        private readonly IUiFactory _uiFactory;

        public WaitRackController(
            IUiFactory uiFactory,
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            IMiniGameFactory miniGameFactory,
            IMiniGameModuleInfoProvider miniGameModuleInfoProvider,
            System.Random random,
            IBingoRoomPriorityService priorityService,
            AuthenticatedSession authenticatedSession
        ) : base(
            bingoSession,
            eventAggregator,
            miniGameFactory,
            miniGameModuleInfoProvider,
            random,
            priorityService,
            authenticatedSession
        )
        {
            _uiFactory = uiFactory;
        }

        protected override ITipsView CreateTipsView()
        {
            var view = _uiFactory.Create<ITipsView>();
            // Scaled against the controller canvas using the LongestSide stretch mode.
            view.Scale(Canvas, StretchMode.LongestSide);

            return view;
        }

        protected override void OnStart()
        {
            // The tips view is added to the canvas before base.OnStart, so it is already in the
            // scene when the base start logic runs.
            Canvas.AddChild(TipsView);

            base.OnStart();
        }

        protected override void OnStop()
        {
            // Removal comes after base.OnStop, the reverse of the order used in OnStart.
            base.OnStop();

            Canvas.RemoveChild(TipsView);
        }
    }
}
