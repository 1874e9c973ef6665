/*
 * Animated dice that is thrown and lands, with one state holder for the throw motion and another
 * for the face shown. Motion comes as interval actions with normal and fast variants of start and
 * moving, followed by land and disappear. The face is set instantly by number.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class ThrowingDiceView : UiControl, IThrowingDiceView
    {
        private readonly IControlComponentHolder _diceFaceStates;
        protected readonly IControlComponentHolder ThrowingDiceStates;

        public ThrowingDiceView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            ThrowingDiceStates = rootNode.FindById<IControlComponentHolder>("throwing_dice");
            _diceFaceStates = rootNode.FindById<IControlComponentHolder>("dice_face");
        }

        /// <summary>
        /// Builds the state name from the number, so 4 gives "face_4"; there is no range check, so
        /// the value must match a state on the "dice_face" node.
        /// </summary>
        public void SetDiceFace(int diceFace)
        {
            _diceFaceStates.ToState($"face_{diceFace}");
        }

        /// <summary>
        /// Normal and fast variants use separate states, for example "start_moving" and
        /// "start_moving_fast".
        /// </summary>
        public AbstractIntervalAction GetStartMovingAction()
        {
            return ThrowingDiceStates.ChangeStateAndWait("start_moving");
        }

        public AbstractIntervalAction GetStartFastMovingAction()
        {
            return ThrowingDiceStates.ChangeStateAndWait("start_moving_fast");
        }

        public AbstractIntervalAction GetMovingAction()
        {
            return ThrowingDiceStates.ChangeStateAndWait("moving");
        }

        public AbstractIntervalAction GetFastMovingAction()
        {
            return ThrowingDiceStates.ChangeStateAndWait("moving_fast");
        }

        public AbstractIntervalAction GetLandAction()
        {
            return ThrowingDiceStates.ChangeStateAndWait("land");
        }

        public AbstractIntervalAction GetDisappearAction()
        {
            return ThrowingDiceStates.ChangeStateAndWait("disappear");
        }
    }
}
