/*
 * Splits the tutorial screen into three container layers (background, round and side panel) and
 * stacks them with the in-game notifications canvas by draw order. During initialization it
 * creates the background and side-panel controllers on their own layers. It publishes the round
 * layer through the shared context, so round controllers created elsewhere draw there. The context
 * state is Running from initialization and Terminated on dispose.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.InGameNotifications;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.App.StandaloneTutorial.Infrastructure;
using Ioc;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.App.StandaloneTutorial
{
    [UsedImplicitly]
    internal class StandaloneTutorialController :
        ControllerBase
    {
        private readonly StandaloneTutorialContext _context;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IInGameNotificationsManager _inGameNotificationsManager;
        
        private ContainerNode _backgroundCanvas;
        private ContainerNode _roundCanvas;
        private ContainerNode _sidePanelCanvas;

        public StandaloneTutorialController(
            BB.App.StandaloneTutorial.Infrastructure.StandaloneTutorialContext context,
            ICreateControllerCommand createControllerCommand,
            IInGameNotificationsManager inGameNotificationsManager)
        {
            _context = context;
            _createControllerCommand = createControllerCommand;
            _inGameNotificationsManager = inGameNotificationsManager;
        }

        protected override void OnInitialize()
        {
            // Each Id joins the class and field names, for example
            // "StandaloneTutorialController._roundCanvas".
            _backgroundCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(StandaloneTutorialController)}.{nameof(_backgroundCanvas)}" };
            _roundCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(StandaloneTutorialController)}.{nameof(_roundCanvas)}" };
            _sidePanelCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(StandaloneTutorialController)}.{nameof(_sidePanelCanvas)}" };

            // The background controller receives the shared context as its parameter. It is
            // created synchronously here, so it exists before this controller starts.
            _createControllerCommand.CreateAndAddController<StandaloneTutorialBackgroundController, StandaloneTutorialContext>(
                this,
                _context,
                viewContext: ViewContext,
                canvas: _backgroundCanvas);
            _createControllerCommand.CreateAndAddController<StandaloneTutorialSidePanelController>(
                this,
                viewContext: ViewContext,
                canvas: _sidePanelCanvas);

            // Later readers of _context.Canvas get the round layer, which sits between the
            // background and side-panel layers.
            _context.State = StandaloneTutorialState.Running;
            _context.Canvas = _roundCanvas;
        }

        protected override void OnStart()
        {
            // The draw orders fix the stacking: background 1, round 2, side panel 3, notifications
            // 4.
            Canvas.AddChildWithDrawOrder(_backgroundCanvas, 1);
            Canvas.AddChildWithDrawOrder(_roundCanvas, 2);
            Canvas.AddChildWithDrawOrder(_sidePanelCanvas, 3);
            Canvas.AddChildWithDrawOrder(_inGameNotificationsManager.Canvas, 4);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_backgroundCanvas);
            Canvas.RemoveChild(_roundCanvas);
            Canvas.RemoveChild(_sidePanelCanvas);
            // The notifications canvas is only detached here and is not disposed in OnDispose,
            // because the manager supplies it.
            Canvas.RemoveChild(_inGameNotificationsManager.Canvas);
        }

        protected override void OnDispose()
        {
            // The state is marked Terminated before the layer nodes are disposed.
            _context.State = StandaloneTutorialState.Terminated;
            _backgroundCanvas.Dispose();
            _roundCanvas.Dispose();
            _sidePanelCanvas.Dispose();
        }
    }
}
