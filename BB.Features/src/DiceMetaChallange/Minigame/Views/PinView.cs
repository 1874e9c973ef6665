/*
 * Animates the game piece through two state holders. "blitzy_anim_states" carries motion (jump,
 * fast jump, static, fast moves) and "blitzy_game_piece" carries facing. Each method returns an
 * interval action built with ChangeStateAndWait for callers to compose and run; FastMove chains
 * start, loop and stop phases to fit a requested duration.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    internal class PinView : UiControl, IPinView
    {
        private readonly IControlComponentHolder _pinAnimatedStates;
        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for any mode other than Forward or
        /// Back.
        /// </summary>
        private readonly Dictionary<PinMovingMode, string> _fastMovingModMapping = new Dictionary<PinMovingMode, string>
        {
            [PinMovingMode.Forward] = "forward",
            [PinMovingMode.Back] = "back"
        };
        private readonly IControlComponentHolder _pinStates;

        private readonly Dictionary<PinViewDirection, string> _pinViewDirectionMapping =
            new Dictionary<PinViewDirection, string>
            {
                [PinViewDirection.Left] = "left",
                [PinViewDirection.Right] = "right"
            };

        public PinView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            // Looked up as ControlNode but stored as IControlComponentHolder, which is the only
            // type the methods use.
            _pinAnimatedStates = _rootNode.FindById<ControlNode>("blitzy_anim_states");
            _pinStates = _rootNode.FindById<ControlNode>("blitzy_game_piece");
        }

        public AbstractIntervalAction Jump()
        {
            return _pinAnimatedStates.ChangeStateAndWait("jumping");
        }

        public AbstractIntervalAction JumpFast()
        {
            return _pinAnimatedStates.ChangeStateAndWait("jumping_fast");
        }

        public AbstractIntervalAction Stop()
        {
            return _pinAnimatedStates.ChangeStateAndWait("static");
        }

        public AbstractIntervalAction FastMove(PinMovingMode movingModEnum, int duration)
        {
            var movingMod = _fastMovingModMapping[movingModEnum];

            var startAnimAction = _pinAnimatedStates.ChangeStateAndWait($"{movingMod}_start");
            var stopAnimAction = _pinAnimatedStates.ChangeStateAndWait($"{movingMod}_stop");

            // The loop state is entered while an empty wait fills the time left between the start
            // and stop phases. For example, duration 1000 with a 300 ms start and a 200 ms stop
            // gives a 500 ms loop. With duration 400 the wait clamps to 0, so the whole move takes
            // 500 ms, longer than requested.
            return new SequenceInterval(startAnimAction, new ParallelInterval(
                new FuncIntervalAction(() => _pinAnimatedStates.ToState($"{movingMod}_loop"), true),
                new EmptyIntervalAction(System.Math.Max(0f, duration - startAnimAction.DurationInMilliseconds - stopAnimAction.DurationInMilliseconds))), stopAnimAction);
        }

        public AbstractIntervalAction Turn(PinViewDirection direction)
        {
            return _pinStates.ChangeStateAndWait(_pinViewDirectionMapping[direction]);
        }
        
        public AbstractIntervalAction ReverseTurn(PinViewDirection direction)
        {
            // Picks the mapping entry whose key differs from the given one, so Left turns to
            // "right" and Right turns to "left".
            var state = _pinViewDirectionMapping.FirstOrDefault(d => d.Key != direction).Value;
            return _pinStates.ChangeStateAndWait(state);
        }
    }
}
