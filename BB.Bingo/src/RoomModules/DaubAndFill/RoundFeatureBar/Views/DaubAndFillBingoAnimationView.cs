/*
 * Wraps the loaded good-bingo win animation scene and plays it by switching its "win_animation"
 * state holder to "play".
 */
using System.Threading.Tasks;

using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using ContentSystem.Scenes;

using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
    internal class DaubAndFillBingoAnimationView : UiControl, IDaubAndFillBingoAnimationView
    {
        private readonly IControlComponentHolder _bingoAnimationStates;

        public DaubAndFillBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _bingoAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_animation");
        }

        /// <summary>
        /// Completes when the state holder finishes its switch to the "play" state.
        /// </summary>
        public Task PlayAsync()
        {
            return _bingoAnimationStates.ToStateAsync("play");
        }
    }
}
