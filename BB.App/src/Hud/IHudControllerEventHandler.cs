/*
 * Handles one HUD event using both the HUD and map panel controllers, the canvas, and a callback
 * that shows the map.
 */
using System;
using System.Threading.Tasks;
using BB.App.Map;
using static BB.App.Map.MapPanelController;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.App.Hud
{
    internal interface IHudControllerEventHandler
    {
        /// <summary>
        /// Parameters resolves to the nested type brought in by the using static import of
        /// MapPanelController; showMapFunc is awaited as a Task.
        /// </summary>
        void Handle(IEvent e, ControllerBase hudController, ControllerBase mapPanelController, ContainerNode canvas,
            Func<ControllerBase, Parameters, IEvent, Task> showMapFunc);
    }
}
