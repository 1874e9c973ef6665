/*
 * Jackpot win animation view. It plays the "play" state on the animation node, writes or exposes
 * the jackpot amount text, and offers a reward placeholder node to callers.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class DiceJackpotWinAnimView: UiControl, IDiceJackpotWinAnimView
    {
        private readonly ControlNode _rootStates;
        private readonly AbstractTextRendererNode _textNode;
        
        public DiceJackpotWinAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindById<ControlNode>("big_win_animation");
            // All nodes are found once here; the text node is looked up inside
            // "jackpot_amount_text_holder", and SetRewardText and GetTextNode both use this same
            // node.
            _textNode = rootNode.FindById<ContainerNode>("jackpot_amount_text_holder").FindById<AbstractTextRendererNode>("reward_txt");
            RewardPlaceholder = _rootNode.FindById<AbstractNode>("big_win_animation_reward");
        }

        public AbstractNode RewardPlaceholder { get; }

        /// <summary>
        /// Returns an action that switches to "play" and waits for it, so callers can run it in
        /// sequence.
        /// </summary>
        public AbstractAction GetPlayAction()
        {
            return _rootStates.ChangeStateAndWait("play");
        }

        public void SetRewardText(string text)
        {
             _textNode.TextRenderer.Text = text;
        }

        public AbstractTextRendererNode GetTextNode()
        {
            return _textNode;
        }
    }
}
