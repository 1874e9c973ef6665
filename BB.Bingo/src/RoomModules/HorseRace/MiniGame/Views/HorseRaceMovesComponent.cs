/*
 * Plays the horseshoe moves reveal as a single Flow that uses one cancellation token. The "item"
 * node enters "show" while a counter label counts up to the moves value, then hides. It then flies
 * from its current position to the "horseshoe_ph" target, plays "fly_finish", and the title shows.
 * Both animated actions are ticked by the root's frame pulse. ShowTitle puts the title straight
 * into its static state, without the sequence.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceMovesComponent : IHorseRaceMovesComponent
    {
        private readonly AbstractNode _movesContainer;
        private readonly AbstractNode _movesTarget;
        private readonly ControlNode _movesStates;
        private readonly IControlComponentHolder _titleStates;
        private readonly AbstractTextRendererNode _valueTextNode;
        private readonly IFramePulse _framePulse;

        public HorseRaceMovesComponent(ContainerNode rootNode)
        {
            _movesContainer = rootNode.FindById("horseshoe");
            _movesTarget = rootNode.FindById("horseshoe_ph");
            _movesStates = _movesContainer.FindById<ControlNode>("item");

            _titleStates = rootNode.FindById<IControlComponentHolder>("title");

            _valueTextNode = rootNode.FindById("horseshoe").FindById<AbstractTextRendererNode>("count_tf");
            _framePulse = rootNode.GetFramePulse();
        }

        public Task ShowMovesAsync(int value, CancellationToken cancellationToken)
        {
            // The count runs from 0 to value over the length of the "show" state, with linear
            // steps. For example, value 12 on a 0.6 s show state passes 6 at about 0.3 s.
            var counterAction = new AnimateTextLabelIntValueAction(_valueTextNode, 0, value, _movesStates.FindStateDuration("show"), MathHelper.LinearIntInterpolationDelegate);

            // The target lives under a different parent. Its local position is taken to world
            // space through that parent, then into _movesContainer's local space.
            var movesTargetPositionRelativeToContainer = _movesContainer.CalculateWorldToLocal(
                _movesTarget.Parent.CalculateLocalToWorld(_movesTarget.TransformModel.Position));

            // The start point is read now, when the method is called, not when the fly step
            // begins. The flight lasts as long as the "fly_idle" state and moves with linear
            // timing.
            var moveAction = new MoveFromToPositionAction(_movesStates, _movesStates.TransformModel.Position, movesTargetPositionRelativeToContainer)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(_movesStates.FindStateDuration("fly_idle"));

            // The steps are listed in their visible order. "fly_idle" is entered right before the
            // move action, so the item is in its flying state during the move.
            return new Flow(cancellationToken, "HorseRace ShowMoves Animation")
                .WithVoid(() => _movesStates.ToState("show"))
                .WithTask(() => counterAction.StartActionAsync(_framePulse, cancellationToken))
                .WithTask(() => _movesStates.ToStateAsync("hide"))
                .WithVoid(() => _movesStates.ToState("fly_idle"))
                .WithTask(() => moveAction.StartActionAsync(_framePulse, cancellationToken))
                .WithTask(() => _movesStates.ToStateAsync("fly_finish"))
                .WithVoid(() => _titleStates.ToState("show"))
                .Run();
        }

        public void ShowTitle() => _titleStates.ToState("static");
    }
}
