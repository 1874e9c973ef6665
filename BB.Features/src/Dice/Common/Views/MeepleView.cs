/*
 * Animates the board's player piece through three state holders: one for its movement poses, one
 * for its facing side and one for its appearance. Movement methods return interval actions for the
 * caller to sequence. These are start, loop and stop states for forward and backward moves, plus
 * jump, fast jump and stop. Facing is set either instantly or as an animated turn, using a fixed
 * map from tile direction to side state name.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Common.Views
{
    internal class MeepleView : UiControl, IMeepleView
    {
        /// <summary>
        /// Only Left and Right have side states; any other TileDirection makes SetDirection and
        /// GetTurnAction throw KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<TileDirection, string> DirectionMapping =
            new Dictionary<TileDirection, string>
            {
                {TileDirection.Left, "left"},
                {TileDirection.Right, "right"}
            };

        protected readonly IControlComponentHolder PinAnimatedStates;
        private readonly IControlComponentHolder _meepleStates;
        private readonly IControlComponentHolder _sideStates;

        public MeepleView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            // _rootNode comes from UiControl; the two ControlNode lookups are stored as state
            // holders.
            PinAnimatedStates = _rootNode.FindById<ControlNode>("blitzy_anim_states");
            _sideStates = _rootNode.FindById<ControlNode>("side");
            _meepleStates = _rootNode.FindById<IControlComponentHolder>("meeple_cont");

            RewardsPlaceholder = _rootNode.FindById<ContainerNode>("rewards_ph");
        }

        public ContainerNode RewardsPlaceholder { get; }

        #region Implementation of IMeepleView

        /// <summary>
        /// Returns the task of the "show" transition on the meeple container so callers can await
        /// the appearance.
        /// </summary>
        public System.Threading.Tasks.Task AppearAsync()
        {
            return _meepleStates.ToStateAsync("show");
        }

        public AbstractIntervalAction GetJumpAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("jumping");
        }

        public AbstractIntervalAction GetStopAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("static");
        }

        /// <summary>
        /// Forward and backward moves each come as start, loop and stop actions, so a caller can
        /// place the loop between the start and the stop.
        /// </summary>
        public AbstractIntervalAction GetStartMoveForwardAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("forward_start");
        }

        public AbstractIntervalAction GetMoveForwardAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("forward_loop");
        }

        public AbstractIntervalAction GetStopMoveForwardAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("forward_stop");
        }

        public AbstractIntervalAction GetStartMoveBackwardAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("back_start");
        }

        public AbstractIntervalAction GetMoveBackwardAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("back_loop");
        }

        public AbstractIntervalAction GetStopMoveBackwardAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("back_stop");
        }

        public AbstractIntervalAction GetFastJumpAction()
        {
            return PinAnimatedStates.ChangeStateAndWait("jumping_fast");
        }

        /// <summary>
        /// Jumps straight to the side state with no turn animation; for example, Right selects
        /// "right".
        /// </summary>
        public void SetDirection(TileDirection direction)
        {
            _sideStates.ToState(DirectionMapping[direction]);
        }

        /// <summary>
        /// Animated counterpart of SetDirection, returned as an action for sequencing.
        /// </summary>
        public AbstractIntervalAction GetTurnAction(TileDirection direction)
        {
            return _sideStates.ChangeStateAndWait(DirectionMapping[direction]);
        }

        #endregion
    }
}
