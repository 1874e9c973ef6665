/*
 * Drives a single flying coin through its coin state holder. The animator plays the start state,
 * then the fly state alongside a move, then the end state, and awaits each returned task.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Ftue.PowerupStore
{
    internal class FtuePowerupsCoinView : UiControl, IFtuePowerupsCoinView
    {
        private readonly IControlComponentHolder _coinStates;

        public FtuePowerupsCoinView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _coinStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("coin");
        }

        public Task MoveInAsync() => _coinStates.ToStateAsync("start");

        public Task MoveOutAsync() => _coinStates.ToStateAsync("end");

        public Task FlyAsync() => _coinStates.ToStateAsync("fly");

        /// <summary>
        /// The animator uses this length as its move action's duration, so the coin's travel
        /// matches its fly state.
        /// </summary>
        public float GetFlyDuration() => _coinStates.FindStateDuration("fly");
    }
}
