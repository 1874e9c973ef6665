/*
 * One ball on the panel. SetNumber sets its look and number text, and its appear and hide
 * animations are returned as actions for PvpBallPanelView to run.
 */
using BB.Assets;
using BB.Features.BingoColumn;
using BB.Features.Pvp.Duel.Layout;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Views {
    internal class PvpBallView : UiControl, IPvpBallView {
        private readonly IControlComponentHolder _ballStates;
        private readonly IControlComponentHolder _animationStates;

        public PvpBallView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager) {
            _ballStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ball_states");
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ball");
        }

        public AbstractAction GetHideAction() {
            // The animation is returned as an action rather than played here, so the panel can
            // combine it with its move animations.
            return _animationStates.ChangeStateAndWait("ball_hide");
        }

        public AbstractIntervalAction GetShowAction() {
            return _animationStates.ChangeStateAndWait("ball_appear");
        }

        public void SetNumber(int number) {
            // The ball's column value, lower-cased, names the ball_states state to enter.
            var column = BingoColumnUtils.GetBallColumn(number);
            _ballStates.ToState(column.ToString().ToLower());

            // Every node with id tf_ball_number gets the number, so several text layers stay in
            // sync.
            _rootNode.FindAllById<AbstractTextRendererNode>("tf_ball_number").ForEach(n => {
                n.SetText(number.ToString());
            });
        }
    }
}
