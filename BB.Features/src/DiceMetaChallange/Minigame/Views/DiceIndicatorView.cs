/*
 * Dice indicator view that plays appear, choose and disappear states on one node, sets every face
 * node to the same face value and styles the dice by level or as greyscale.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class DiceIndicatorView : UiControl, IDiceIndicatorView
    {
        private readonly ControlNode _animStateNode;
        private readonly ControlNode _styleStateNode;
        private readonly List<ControlNode> _faceStateNodes;

        /// <summary>
        /// Levels 1 to 4 map to style states; SetDiceModLevel ignores any other level and leaves
        /// the current style.
        /// </summary>
        private readonly Dictionary<int, string> _levelToDiceTypeMapping = new Dictionary<int, string>
        {
            {1, "wood"},
            {2, "silver"},
            {3, "pink"},
            {4, "gold"}
        };

        public DiceIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _animStateNode = _rootNode.FindById<ControlNode>("dice_indicator_anim");
            _styleStateNode = _rootNode.FindById<ControlNode>("dice_indicator");
            _faceStateNodes = _rootNode.FindAllById<ControlNode>("dice_indicator_face");
            // Construction enables the view, so the style starts at level 1 ("wood").
            Enable();
        }

        public AbstractAction GetAppearAction()
        {
            return _animStateNode.ChangeStateAndWait("appear");
        }

        public AbstractIntervalAction GetChooseAction()
        {
            return _animStateNode.ChangeStateAndWait("choose");
        }

        public AbstractIntervalAction GetDisappearAction()
        {
            return _animStateNode.ChangeStateAndWait("disappear");
        }

        public void SetDiceValue(int value)
        {
            // Every face node switches to the same state name; for example, value 3 gives
            // "face_3", and no range check is done here.
            _faceStateNodes.ForEach(node => node.ToState($"face_{value}"));
        }

        public void Disable()
        {
            _styleStateNode.ToState("greyscale");
        }

        public void Enable()
        {
            // Enable always resets to level 1, so enabling after Disable replaces "greyscale" with
            // "wood".
            SetDiceModLevel(1);
        }

        private void SetDiceModLevel(int level)
        {
            if (_levelToDiceTypeMapping.TryGetValue(level, out var diceType))
            {
                _styleStateNode.ToState(diceType);
            }
        }
    }
}
