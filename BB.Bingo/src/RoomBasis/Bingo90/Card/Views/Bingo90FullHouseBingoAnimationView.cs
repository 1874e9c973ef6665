/*
 * Plays the full-house bingo animation. The "bingo" state holder is resolved from the root node at
 * construction. Play switches it to its "play" state without offering a way to await completion.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    class Bingo90FullHouseBingoAnimationView : UiControl, IBingo90FullHouseBingoAnimationView
    {
        private readonly IControlComponentHolder _bingoAnimationStates;
        public Bingo90FullHouseBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _bingoAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo");
        }

        /// <summary>
        /// This only requests the state change and returns at once. Callers cannot learn when the
        /// animation ends.
        /// </summary>
        public void Play() {
            _bingoAnimationStates.ToState("play");
        }
    }
}
