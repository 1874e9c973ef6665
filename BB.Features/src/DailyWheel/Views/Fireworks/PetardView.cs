/*
 * Petard view that turns a flight description into one sequence. It waits out the start delay and
 * switches the fly part to "play". It then moves the content from start to finish on a quadratic
 * ease-out curve and returns the fly part to "default". Finally it plays the explosion state and
 * waits for it.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.DailyWheel.Views.Fireworks
{
    internal class PetardView : UiControl, IPetardView
    {
        private readonly IControlComponentHolder _flyItemStates;
        private readonly IControlComponentHolder _explodeStates;

        public PetardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _flyItemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fly_part_states");
            _explodeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("exposion_states");
        }

        /// <summary>
        /// Duration and delay arrive as floats and are truncated to int. The steps run strictly in
        /// order, so the explosion begins only after the move has ended.
        /// </summary>
        public Sequence GetPetardSequence(Vector2D from, Vector2D to, float duration, float startDelay)
        {
            return new Sequence(
                new EmptyIntervalAction((int)startDelay),
                new FuncIntervalAction(() => _flyItemStates.ToState("play"), true),
                new MoveFromToPositionAction(Content, from, to)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Quad.EaseOutOnUnitIntervalDelegate)
                    .WithDuration((int)duration),
                new FuncIntervalAction(() => _flyItemStates.ToState("default"), true),
                _explodeStates.ChangeStateAndWait("play")
                );
        }
    }
}
