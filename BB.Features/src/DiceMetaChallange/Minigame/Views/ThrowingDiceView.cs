/*
 * Animates a thrown die. SetMod picks the die skin by level, and SetDiceValue sets every face node
 * to the rolled value. The Get*Action methods return state-change-and-wait actions on
 * "throwing_dice" for the appear, start moving, fast start, land and disappear phases, which
 * callers sequence.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    internal class ThrowingDiceView : UiControl, IThrowingDiceView
    {
        private readonly IControlComponentHolder _diceModNode;
        /// <summary>
        /// Protected so the extra-dice subclass can build its looping action on the same node.
        /// </summary>
        protected readonly IControlComponentHolder AnimatedNode;
        /// <summary>
        /// Only levels 1 to 4 have a skin. SetMod ignores any other level, leaving the previous
        /// skin in place.
        /// </summary>
        private readonly Dictionary<int, string> _levelToDiceTypeMapping = new Dictionary<int, string>
        {
            [1] = "wood",
            [2] = "silver",
            [3] = "pink",
            [4] = "gold"
        };

        public ThrowingDiceView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _diceModNode = _rootNode.FindById<IControlComponentHolder>("dice");
            AnimatedNode = _rootNode.FindById<IControlComponentHolder>("throwing_dice");
        }

        public void SetMod(int level)
        {
            if (_levelToDiceTypeMapping.TryGetValue(level, out var diceNodeName))
            {
                _diceModNode.ToState(diceNodeName);
            }
        }
        
        public AbstractIntervalAction GetAppearAction()
        {
            return AnimatedNode.ChangeStateAndWait("appear");
        }

        public AbstractIntervalAction GetStartMovingAction()
        {
            return AnimatedNode.ChangeStateAndWait("start_moving");
        }

        public AbstractIntervalAction GetFastStartMovingAction()
        {
            return AnimatedNode.ChangeStateAndWait("start_moving_fast");
        }

        public AbstractIntervalAction GetLandAction()
        {
            return AnimatedNode.ChangeStateAndWait("land");
        }
        
        public AbstractIntervalAction GetDissappearAction()
        {
            return AnimatedNode.ChangeStateAndWait("disappear");
        }

        public void SetDiceValue(int value)
        {
            // Every node with id "dice_face" gets the same state. For example, value 5 selects
            // "face_5"; no range check is made here.
            _rootNode.FindAllById<ControlNode>("dice_face").ForEach(f =>
                f.ToState(string.Format("face_{0}", value)));
        }
    }
}
