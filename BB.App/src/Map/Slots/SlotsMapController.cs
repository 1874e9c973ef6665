/*
 * Map controller for the slots scene. Its one addition to the base controller is a gradient
 * background view, which follows the controller lifecycle in four steps: created in OnInitialize,
 * added to the canvas in OnStart, removed in OnStop and disposed in OnDispose. OnDispose assumes
 * OnInitialize ran, since it dereferences the view without a null check.
 */
using BB.App.Map.Animations;
using BB.App.Map.Events;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models;
using BB.Features.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.OneConnect;
using Monosyne;
using Monosyne.Desktop.EmbeddedResourceManagers.Handlers;
using Monosyne.Scene.Model2D;
using Monosyne.Scene.Views;
using BB.MonosyneExt.Scene;

namespace BB.App.Map.Slots
{
    public class SlotsMapController : BB.App.Map.MapControllerBase
    {
        /// <summary>
        /// Fixed draw order applied to the background's content node.
        /// </summary>
        private const int BackgroundDrawOrder = 1;
        private SlotMapBackgroundView _backgroundView;

        public SlotsMapController(MapControllerParams parameters,
                                  BB.Controllers.IControllerFactory controllerFactory,
                                  BB.Features.Utils.ISceneHolder sceneHolder,
                                  BB.Commands.ICreateControllerCommand createControllerCommand, 
                                  BB.App.Map.Events.MapEventAggregator mapEventAggregator) : base(parameters,
                                                                                 controllerFactory,
                                                                                 sceneHolder,
                                                                                 createControllerCommand, 
                                                                                 mapEventAggregator)
        {
        }

        /// <summary>
        /// Returns null for the slots map.
        /// </summary>
        protected override string RefId => null;
        protected override BB.Features.Utils.SceneType SceneType { get => BB.Features.Utils.SceneType.Slot; }
        protected override BB.Features.City.Models.CityType CityType { get => BB.Features.City.Models.CityType.Slot; }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Built from the canvas's game only after base initialization, which is where the
            // Canvas is used here.
            _backgroundView = new SlotMapBackgroundView(Canvas.Game);
            _backgroundView.Content.DrawOrder = BackgroundDrawOrder;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Added after base start, so the base start logic runs before the background is
            // attached.
            Canvas.AddChild(_backgroundView);
        }

        protected override void OnStop()
        {
            // Removed before base stop runs, which is the reverse of the order used in OnStart.
            Canvas.RemoveChild(_backgroundView, default(Monosyne.Components.ComponentRemoveMode));
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Disposed before base disposal, mirroring the creation order.
            _backgroundView.Dispose();
            base.OnDispose();
        }

    }
}
