/*
 * Adds to the common board view a gate state holder, whose "anim" state serves as the board's
 * complete animation, and exposes the gate_fly_start container.
 */
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard.Views
{
    internal class MultiboardBoardView : BoardView, IMultiboardBoardView
    {
        private readonly IControlComponentHolder _gateStates;

        public MultiboardBoardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _gateStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gate_states");
            GatePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("gate_fly_start");
        }

        public ContainerNode GatePlaceholder { get; }

        public override Task PlayCompleteAnimationAsync()
        {
            // Returns the task from ToStateAsync, so awaiting PlayCompleteAnimationAsync waits for
            // the gate state change.
            return _gateStates.ToStateAsync("anim");
        }
    }
}
