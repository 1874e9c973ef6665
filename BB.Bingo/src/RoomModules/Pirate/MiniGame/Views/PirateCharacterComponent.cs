/*
 * Ship character view: it shows the remaining cannonball count in the "value" text under
 * "picks_remaining" and plays the character's loading and showing states. Each returned task is
 * the one ToStateAsync gives for that state change.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateCharacterComponent : IPirateCharacterComponent
    {
        private readonly IControlComponentHolder _characterStates;
        [NotNull]
        private readonly AbstractTextRendererNode _picksRemainingTextNode;

        public PirateCharacterComponent(ContainerNode rootNode)
        {
            _characterStates = rootNode.FindById<IControlComponentHolder>("character");
            var picksRemainingContainer = rootNode.FindById<ContainerNode>("picks_remaining");
            _picksRemainingTextNode = picksRemainingContainer.FindById<AbstractTextRendererNode>("value");
        }

        public void SetCannonballAmount(int value)
        {
            // Writes the plain number, so 3 becomes "3".
            _picksRemainingTextNode.SetText(value.ToString());
        }

        public Task LoadCannonballAsync()
        {
            return _characterStates.ToStateAsync("load_core");
        }

        public Task ShowCannonballAsync()
        {
            return _characterStates.ToStateAsync("show_core");
        }
    }
}
