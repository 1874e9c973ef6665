/*
 * Left-side lobby panel that hosts the daily bonus widget, alert spot, quests icon and, when
 * supported, the gift center icon. Every child is drawn into one scalable container node rather
 * than straight onto the canvas, so they scale together. The node is created at initialization,
 * attached to the canvas on start, detached on stop and disposed at the end. The daily bonus
 * widget is also stopped while a game or feature is entered and restarted when it is left.
 */
using BB.App.Events;
using BB.App.GradualLobbyUi;
using BB.Assets.Nodes;
using BB.Controllers;
using BB.Features.DailyBonus.Controllers;
using BB.Features.FeaturedSystem.AlertSpot;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Icon;
using BB.Features.Quests.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Left
{
    public class LeftPanelController : ControllerBase
    {
        private readonly Game _game;
        private readonly IControllerFactory _factory;
        private readonly IGiftCenterSettings _giftCenterSettings;

        /// <summary>
        /// Shared parent node for all child widgets; its lifetime follows this controller's
        /// initialize, start, stop and dispose.
        /// </summary>
        private ContainerNode _scalableNode;

        /// <summary>
        /// Kept as a field so HandleEvent can stop and start it.
        /// </summary>
        private ControllerBase _dailyBonusController;

        public LeftPanelController(Game game, IControllerFactory factory, IGiftCenterSettings giftCenterSettings)
        {
            _game = game;
            _factory = factory;
            _giftCenterSettings = giftCenterSettings;
        }

        protected override void OnInitialize()
        {
            // The f suffixes force float division: 5 / 3f is about 1.667 and 1334f / 750 is about
            // 1.779, whereas 5 / 3 in integers would be 1.
            _scalableNode = new ScalableNode(_game, 0.8f, 1, 5 / 3f, 1334f / 750);
            
            // Must run before any event reaches HandleEvent, which uses _dailyBonusController
            // without a null check.
            InitializeDailyBonusController();
            InitializeAlertSpotController();
            InitializeQuestsController();
            InitializeGiftIconController();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_scalableNode);
        }
        
        protected override void OnStop()
        {
            Canvas.RemoveChild(_scalableNode);
        }

        protected override void OnDispose()
        {
            _scalableNode.Dispose();
        }
        
        /// <summary>
        /// Entering a game or feature stops the daily bonus widget, and exiting restarts it. These
        /// four event types return false without reaching base.HandleEvent. Every other event is
        /// passed to the base implementation.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case GameEnteredEvent _:
                case FeatureEnterEvent _:
                    _dailyBonusController.Stop();
                    break;
                
                case GameExitEvent _:
                case FeatureExitEvent _:
                    _dailyBonusController.Start();
                    break;
                
                default:
                    return base.HandleEvent(e);
            }      

            return false;
        }

        private void InitializeDailyBonusController()
        {
            _dailyBonusController = _factory.CreateEx<DailyBonusWidgetController>()
                .WithContext(ViewContext)
                .WithCanvas(_scalableNode)
                .Build();
            
            AddController(_dailyBonusController);
        }
        
        private void InitializeAlertSpotController()
        {
            // Wrapped in ConditionallyAddedController rather than built directly.
            var alertSpotController = _factory.CreateEx<ConditionallyAddedController<AlertSpotController>>()
                .WithContext(ViewContext)
                .WithCanvas(_scalableNode)
                .Build();

            AddController(alertSpotController);
        }

        private void InitializeQuestsController()
        {
            var alertSpotController = _factory.CreateEx<QuestsIconController>()
                .WithContext(ViewContext)
                .WithCanvas(_scalableNode)
                .Build();
            
            AddController(alertSpotController);
        }

        private void InitializeGiftIconController()
        {
            // Without gift center support, no gift icon controller is created or added.
            if (_giftCenterSettings.SupportsGiftCenter)
            {
                var giftCenterIconController = _factory.CreateEx<GiftCenterIconController>()
                    .WithContext(ViewContext)
                    .WithCanvas(_scalableNode)
                    .Build();
                
                AddController(giftCenterIconController);
            }
        }
    }
}
