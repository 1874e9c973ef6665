/*
 * Wraps the tips scene node and switches its "tips" state holder between states named tip0, tip1
 * and so on.
 */
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Ftue.Tips
{
    internal class FtueTipsView : UiControl, IFtueTipsView
    {
        private readonly IControlComponentHolder _tipsStates;

        public FtueTipsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _tipsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tips");
        }

        /// <summary>
        /// The controller picks an index below this count, so state names must run from tip0 to
        /// tip{count-1}.
        /// </summary>
        public int StatesCount => _tipsStates.StateMachine.Children.Count;

        public void SetTipByIndex(int tipIndex)
        {
            _tipsStates.ToState($"tip{tipIndex}");
        }
    }
}
