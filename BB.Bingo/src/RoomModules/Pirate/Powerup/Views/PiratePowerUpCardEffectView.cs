/*
 * Card-level Pirate effect whose "modes" state holder is found once in the constructor and reused.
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
    public class PiratePowerUpCardEffectView : UiControl, IPiratePowerUpCardEffectView
    {
        private readonly IControlComponentHolder _rootStates;

        public PiratePowerUpCardEffectView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindById<IControlComponentHolder>("modes");
        }

        /// <summary>
        /// Goes to "hide" before "show", awaiting each in turn, so the effect replays from its
        /// hidden state even if it is already showing.
        /// </summary>
        public async Task ShowAsync()
        {
            await _rootStates.ToStateAsync("hide");
            await _rootStates.ToStateAsync("show");
        }
    }
}
