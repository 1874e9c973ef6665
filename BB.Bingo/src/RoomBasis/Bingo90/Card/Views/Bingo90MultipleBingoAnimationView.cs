/*
 * Plays the multiple-bingo animation through the "bad_bingo" state holder resolved from the root
 * node. Unlike the other animation views, it exposes the state change as a task.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    class Bingo90MultipleBingoAnimationView : UiControl, IBingo90MultipleBingoAnimationView
    {
        private readonly IControlComponentHolder _badBingoAnimationStates;
        public Bingo90MultipleBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _badBingoAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bad_bingo");
        }

        /// <summary>
        /// Returns the task from the "play" state change, so callers can await the animation before
        /// continuing.
        /// </summary>
        public Task PlayAsync() {
            return _badBingoAnimationStates.ToStateAsync("play");
        }
    }
}
