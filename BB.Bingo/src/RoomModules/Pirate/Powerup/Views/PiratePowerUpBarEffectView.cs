/*
 * Wraps the Pirate power-up bar effect node. ShowAsync looks up the "modes" holder on each call
 * and returns the task of its move to "show", which the controller awaits before removing the
 * view.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.Powerup.Views
{
    public class PiratePowerUpBarEffectView : UiControl, IPiratePowerUpBarEffectView
    {
        public PiratePowerUpBarEffectView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }


        public Task ShowAsync() => _rootNode.FindById<IControlComponentHolder>("modes").ToStateAsync("show");

    }
}
