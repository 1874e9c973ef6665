/*
 * Plays the arrow icon animation by switching the root node to "play". When the root node is not
 * an IControlComponentHolder, Play does nothing, so callers need no type check.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class RewardArrowIconView : UiControl, IRewardArrowIconView
    {
        public RewardArrowIconView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        public void Play()
        {
            if (_rootNode is IControlComponentHolder animNode)
            {
                animNode.ToState("play");
            }
        }
    }
}
