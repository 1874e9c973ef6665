/*
 * Lays out the standalone tutorial as three canvases (background, round and side panel), added to
 * this controller's canvas with draw orders 1, 2 and 3. The background and side panel controllers
 * are created as children on their own canvases. The round canvas is exposed through the shared
 * context. The context state is Running from OnInitialize until OnDispose sets it to Terminated.
 */
using BB.App.StandaloneRound.Infrastructure;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialController : ControllerBase
    {
        private readonly StandaloneTutorialContext _context;
        private readonly ICreateControllerCommand _createControllerCommand;
        private ContainerNode _backgroundCanvas;
        private ContainerNode _roundCanvas;
        private ContainerNode _sidePanelCanvas;
        
        public StandaloneTutorialController(StandaloneTutorialContext context, 
            ICreateControllerCommand createControllerCommand)
        {
            _context = context;
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize()
        {
            // Each canvas gets an Id made of the class name and the field name, e.g.
            // "StandaloneTutorialController._backgroundCanvas".
            _backgroundCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(StandaloneTutorialController)}.{nameof(_backgroundCanvas)}" };
            _roundCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(StandaloneTutorialController)}.{nameof(_roundCanvas)}" };
            _sidePanelCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(StandaloneTutorialController)}.{nameof(_sidePanelCanvas)}" };
            // The background controller receives this same context instance, so it reads the
            // IsFirstEntry value stored there.
            _createControllerCommand.CreateAndAddController<StandaloneTutorialBackgroundController, StandaloneTutorialContext>(this, _context, viewContext: ViewContext, canvas: _backgroundCanvas);
            _createControllerCommand.CreateAndAddController<StandaloneTutorialSidePanelController>(this, viewContext: ViewContext, canvas: _sidePanelCanvas);
            _context.State = StandaloneTutorialState.Running;
            // The round canvas is published through the context here but is added to this
            // controller's Canvas only in OnStart.
            _context.Canvas = _roundCanvas;
        }

        protected override void OnStart()
        {
            Canvas.AddChildWithDrawOrder(_backgroundCanvas, 1);
            Canvas.AddChildWithDrawOrder(_roundCanvas, 2);
            Canvas.AddChildWithDrawOrder(_sidePanelCanvas, 3);
        }

        protected override void OnStop()
        {
            // Only detaches the canvases; they stay alive for a later OnStart and are disposed in
            // OnDispose.
            Canvas.RemoveChild(_backgroundCanvas);
            Canvas.RemoveChild(_roundCanvas);
            Canvas.RemoveChild(_sidePanelCanvas);
        }

        protected override void OnDispose()
        {
            // Terminated is set before the canvases are disposed, so the context shows the
            // tutorial as ended even while the canvas it exposes is being freed.
            _context.State = StandaloneTutorialState.Terminated;
            _backgroundCanvas.Dispose();
            _roundCanvas.Dispose();
            _sidePanelCanvas.Dispose();
        }
    }
}
