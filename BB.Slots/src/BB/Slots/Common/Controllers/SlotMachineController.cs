/*
 * Runs the slot machine screen for the session's city. On initialize it adopts, as child
 * controllers, the framework components the preloader already built into that city's slot data,
 * and creates a tutorial controller on its own canvas. On start it shows the machine and color
 * scenes, mounts the tutorial canvas in the placeholder from its parameters, sends a city-opened
 * event, and drops the tutorial controller once the tutorial reports a result. Its Result task is
 * completed from HandleEvent when an exit, big win wheels or pick game start/restore event
 * arrives, so the caller learns which flow to switch to and with what data.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Tutorial;
using BB.Messaging;
using BB.Slots.Common.Controllers.Parameters;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Converters.Jackpots;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Views;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.FreeSpinsForever.Common.Model;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Events;
using BB.Slots.Features.Tutorial.Controllers;
using Core;
using Core.Events;
using DynamicConfig;
using Monosyne;
using Monosyne.Effects;
using Monosyne.Graphics;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Tools;
using Newtonsoft.Json.Linq;
using XLog;
using BB.Slots.Common.Controllers.Events;

namespace BB.Slots.Common.Controllers
{
    internal class SlotMachineController : ControllerBase
    {
        private readonly Game _game;
        private readonly SlotMachineControllerParams _parameters;
        private readonly ISlotUserSession _slotSession;
        private readonly ISlotFactory _slotFactory;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly EventStream.IEventStream _eventStream;

        /// <summary>
        /// Tutorial canvas, view context and controller are created once in InitializeTutorial; the
        /// canvas is mounted in the placeholder only between OnStart and OnStop, and the canvas and
        /// view context are disposed in OnDispose.
        /// </summary>
        private ContainerNode _tutorialCanvas;
        private IViewContext _tutorialViewContext;
        private SlotTutorialController _tutorialController;

        /// <summary>
        /// Created anew in every OnStart, so each start hands out a fresh Result task; TrySetResult
        /// keeps the first handled event's result and ignores any later one.
        /// </summary>
        private TaskCompletionSource<SlotMachineResultBase> _completionSource;

        /// <summary>
        /// Only usable after OnStart: before that _completionSource is still null.
        /// </summary>
        public Task<SlotMachineResultBase> Result => _completionSource.Task;

        public SlotMachineController(
            Game game,
            SlotMachineControllerParams parameters,
            ISlotUserSession slotSession,
            ISlotFactory slotFactory,
            ISlotScenesProvider slotScenesProvider,
            ICreateControllerCommand createControllerCommand,
            ViewContextFactory viewContextFactory,
            EventStream.IEventStream eventStream)
        {
            _game = game;
            _parameters = parameters;
            _slotSession = slotSession;
            _slotFactory = slotFactory;
            _slotScenesProvider = slotScenesProvider;
            _createControllerCommand = createControllerCommand;
            _viewContextFactory = viewContextFactory;
            _eventStream = eventStream;
        }

        protected override void OnInitialize()
        {
            // These components were created, initialized and added to the city's slot data by
            // SlotPreloaderController.InitializeComponentsAsync. Each gets this controller's view
            // context and canvas before AddController, so it already has both when added.
            foreach (var component in _slotFactory.GetSlotData(_slotSession.CityId).BuiltFrameworkComponents)
            {
                component.SetViewContext(ViewContext);
                component.SetCanvas(Canvas);
                AddController(component);
            }

            InitializeTutorial();
        }

        private void InitializeTutorial()
        {
            // A separate container with DrawOrder 5 that OnStart mounts into TutorialPlaceholder
            // instead of this controller's Canvas.
            _tutorialCanvas = new ContainerNode(_game, 0)
            {
                DrawOrder = 5
            };

            // View context named "SlotTutorial" bound to the tutorial canvas; it is disposed in
            // OnDispose together with the canvas.
            _tutorialViewContext = _viewContextFactory(_tutorialCanvas, "SlotTutorial");

            // The tutorial controller becomes a child of this controller and draws only into the
            // tutorial canvas and view context.
            _tutorialController = _createControllerCommand.CreateAndAddController<SlotTutorialController>(
                this, viewContext: _tutorialViewContext, canvas: _tutorialCanvas);
        }

        /// <summary>
        /// Each of the five handled events completes Result with a matching result object and
        /// returns false without reaching base.HandleEvent; every other event goes to the base
        /// implementation.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case ExitMachineEvent:
                    // TrySetResult does not overwrite an earlier result, so if several of these
                    // events arrive, only the first one decides the outcome.
                    _completionSource.TrySetResult(new ExitMachineResult(this));
                    return false;
                case BigWinWheelsStartEvent startEvent:
                    _completionSource.TrySetResult(new StartBigWinWheelsResult(startEvent.Data, this));
                    return false;
                case BigWinWheelsRestoreEvent restoreEvent:
                    _completionSource.TrySetResult(new RestoreBigWinWheelsResult(restoreEvent.Data, this));
                    return false;
                case PickGameStartEvent pickGameStartEvent:
                    _completionSource.TrySetResult(new StartPickGameResult(pickGameStartEvent.Data, this));
                    return false;
                case PickGameRestoreEvent pickGameRestoreEvent:
                    _completionSource.TrySetResult(new RestorePickGameResult(pickGameRestoreEvent.Data, this));
                    return false;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStart()
        {
            // A fresh completion source per start; any event handled before this line would hit a
            // null source.
            _completionSource = new TaskCompletionSource<SlotMachineResultBase>();

            // Both scenes are added here and removed in the same order in OnStop; ColorData goes
            // on top of MachineScene because it is added second.
            Canvas.AddChild(_slotScenesProvider.MachineScene.Content);
            Canvas.AddChild(_slotScenesProvider.ColorData.Content);

            // The tutorial canvas is placed into the node supplied by the parameters, not into
            // Canvas, and is taken out again in OnStop.
            _parameters.TutorialPlaceholder.AddChild(_tutorialCanvas);

            // Sends CITY_OPENED with the seconds since app start as a float; the returned task is
            // not awaited, so start does not wait for delivery.
            _eventStream.SendAsync(GeneratedEvents.CITY_OPENED((float)Time.SinceAppStart.TotalSeconds));
            
            // Hands the tutorial's Result and OnTutorialCompletedAsync to WaitForResult, which
            // removes the tutorial controller when the tutorial finishes.
            this.WaitForResult(_tutorialController.Result, OnTutorialCompletedAsync);
        }

        private async Task OnTutorialCompletedAsync(TutorialResult result)
        {
            // Only the controller is removed; the tutorial canvas stays in the placeholder until
            // OnStop.
            RemoveController(_tutorialController);
        }

        protected override void OnStop()
        {
            // Undoes the attachments made in OnStart: both scenes and the tutorial canvas.
            Canvas.RemoveChild(_slotScenesProvider.MachineScene.Content);
            Canvas.RemoveChild(_slotScenesProvider.ColorData.Content);

            _parameters.TutorialPlaceholder.RemoveChild(_tutorialCanvas);
        }
        
        /// <summary>
        /// Re-initializes the machine and symbols scene contents that Unload deinitialized;
        /// ColorData is not touched by either method.
        /// </summary>
        public void Reload()
        {
            _slotScenesProvider.MachineScene.Content.Initialize();
            _slotScenesProvider.SymbolsScene.Content.Initialize();
        }
        
        public void Unload()
        {
            _slotScenesProvider.MachineScene.Content.Deinitialize();
            _slotScenesProvider.SymbolsScene.Content.Deinitialize();
        }


        /// <summary>
        /// Releases the tutorial view context before the canvas it was bound to; both were created
        /// in InitializeTutorial.
        /// </summary>
        protected override void OnDispose()
        {
            _tutorialViewContext.Dispose();

            _tutorialCanvas.Dispose();
        }

        /// <summary>
        /// Carries the big win wheels start data taken from BigWinWheelsStartEvent.
        /// </summary>
        public class StartBigWinWheelsResult : SlotMachineResultBase
        {
            public readonly BigWinWheelsStartData Data;

            public StartBigWinWheelsResult(BigWinWheelsStartData data, ControllerBase controller)
                : base(controller)
            {
                Data = data;
            }
        }

        /// <summary>
        /// Carries the big win wheels restore data taken from BigWinWheelsRestoreEvent.
        /// </summary>
        public class RestoreBigWinWheelsResult : SlotMachineResultBase
        {
            public readonly BigWinWheelsRestoreData Data;

            public RestoreBigWinWheelsResult(BigWinWheelsRestoreData data, ControllerBase controller)
                : base(controller)
            {
                Data = data;
            }
        }

        /// <summary>
        /// Carries the pick game start data taken from PickGameStartEvent.
        /// </summary>
        public class StartPickGameResult : SlotMachineResultBase
        {
            public readonly PickGameStartData Data;

            public StartPickGameResult(PickGameStartData data, ControllerBase controller)
                : base(controller)
            {
                Data = data;
            }
        }

        /// <summary>
        /// Carries the pick game restore data taken from PickGameRestoreEvent.
        /// </summary>
        public class RestorePickGameResult : SlotMachineResultBase
        {
            public readonly PickGameRestoreData Data;

            public RestorePickGameResult(PickGameRestoreData data, ControllerBase controller)
                : base(controller)
            {
                Data = data;
            }
        }

        /// <summary>
        /// Result with no data, produced when an ExitMachineEvent arrives.
        /// </summary>
        public class ExitMachineResult : SlotMachineResultBase
        {
            public ExitMachineResult(ControllerBase controller)
                : base(controller)
            {
            }
        }

        /// <summary>
        /// Common type of every Result outcome; its constructor is protected, so only derived
        /// result types can be created.
        /// </summary>
        public class SlotMachineResultBase : ControllerResultBase
        {
            protected SlotMachineResultBase(ControllerBase controller)
                : base(controller)
            {
            }
        }
    }
}
