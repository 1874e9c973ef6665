/*
 * Wraps the jackpot banner, whose "anim" child holds both the reward text and the state machine.
 * SetupText writes the amount. Each Get…Action method returns a change-state-and-wait action for
 * the "add", "finish" or "default" state, which the caller runs or sequences.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class JackpotBannerView : IJackpotBannerView
    {
        private readonly ControlNode _animNode;
        private readonly AbstractTextRendererNode _rewardText;

        public JackpotBannerView(ContainerNode rootNode)
        {
            RootNode = rootNode;
            _animNode = rootNode.FindById<ControlNode>("anim");
            _rewardText = _animNode.FindById<AbstractTextRendererNode>("reward_txt");
        }

        public ContainerNode RootNode { get; }

        public void SetupText(string text)
        {
            _rewardText.TextRenderer.Text = text;
        }

        public AbstractAction GetToAddAction()
        {
            return _animNode.ChangeStateAndWait("add");
        }
        
        public AbstractAction GetToFinishAction()
        {
            return _animNode.ChangeStateAndWait("finish");
        }
        
        public AbstractAction GetToDefaultAction()
        {
            return _animNode.ChangeStateAndWait("default");
        }

        /// <summary>
        /// Looked up inside the "anim" node rather than the banner root on every call, without
        /// caching.
        /// </summary>
        public AbstractNode GetBannerRewardNode()
        {
            return _animNode.FindById<AbstractNode>("blitzpot_banner_reward");
        }
    }
}
