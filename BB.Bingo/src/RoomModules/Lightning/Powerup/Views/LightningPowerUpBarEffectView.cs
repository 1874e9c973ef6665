/*
 * Plays the Lightning bar effect animation. The constructor finds the state-holder component with
 * a fixed id under the root node, and ShowAsync switches that component to its "anim" state and
 * returns the task for that change.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.Powerup.Views
{
    internal class LightningPowerUpBarEffectView :
        UiControl,
        ILightningPowerUpBarEffectView
    {

        private readonly IControlComponentHolder _powerUpStates;

        public LightningPowerUpBarEffectView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {

            // The lookup runs once here, so ShowAsync depends on the node being present when the
            // view is built.
            _powerUpStates = rootNode.FindById<IControlComponentHolder>("seasonal_powerup_anim");
        }

        public Task ShowAsync()
        {
            return _powerUpStates.ToStateAsync("anim");
        }
    }
}
