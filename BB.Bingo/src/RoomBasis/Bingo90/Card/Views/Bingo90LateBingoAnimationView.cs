/*
 * Plays the late-bingo animation. The constructor resolves the "late_bingo" state holder from the
 * root node, and Play switches that holder to "play" without waiting.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    class Bingo90LateBingoAnimationView : UiControl, IBingo90LateBingoAnimationView
    {
        private readonly IControlComponentHolder _lateBingoAnimationStates;
        public Bingo90LateBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _lateBingoAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("late_bingo");
        }

        /// <summary>
        /// There is no task to await, so the call returns as soon as the state is requested.
        /// </summary>
        public void Play() {
            _lateBingoAnimationStates.ToState("play");
        }
    }
}
