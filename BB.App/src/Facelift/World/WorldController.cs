using BB.App.Facelift.World.Islands;
using BB.App.Facelift.World.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.MapMilestones;
using Monosyne.Dev;
using Task = System.Threading.Tasks.Task;

namespace BB.App.Facelift.World
{
    /// <summary>
    /// Top-level controller for the world screen. Initialization creates the world view and an
    /// IslandsViewController child that draws on the view's islands canvas. Start attaches the view
    /// and then runs the map milestone completed-objective command, and stop and dispose detach and
    /// dispose the view.
    /// </summary>
    internal class WorldController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IWorldViewFactory _viewFactory;
        private readonly IDispatchMapMilestoneCompletedObjectiveCommand _dispatchMapMilestoneCompletedObjectiveCommand;

        private IWorldView _view;
        
        public WorldController(ICreateControllerCommand createControllerCommand, IWorldViewFactory viewFactory, IDispatchMapMilestoneCompletedObjectiveCommand dispatchMapMilestoneCompletedObjectiveCommand)
        {
            _createControllerCommand = createControllerCommand;
            _viewFactory = viewFactory;
            _dispatchMapMilestoneCompletedObjectiveCommand = dispatchMapMilestoneCompletedObjectiveCommand;
            
            // This static debug option is set on construction, and nothing here resets it.
            DebugOptions.DisableDisposeTracker = true;
        }
        
        protected override void OnInitialize()
        {
            _view = _viewFactory.CreateWorld();
            // The islands child is created during initialization, with no view context, so it
            // exists before this controller starts.
            _createControllerCommand.CreateAndAddController<IslandsViewController>(this, viewContext: null, canvas: _view.IslandsCanvas);
        }

        protected override async void OnStart()
        {
            Canvas.AddChild( _view);
            
            // Runs only after the world view has been added to the canvas.
            await ShowMapMilestonePopupsAsync();
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild( _view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private Task ShowMapMilestonePopupsAsync()
        {
            return _dispatchMapMilestoneCompletedObjectiveCommand.ExecuteAsync(this);
        }
    }
}
