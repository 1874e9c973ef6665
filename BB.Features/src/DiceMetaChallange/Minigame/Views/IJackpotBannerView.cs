/*
 * Jackpot banner under a root container. It offers text setup, actions for the add, finish and
 * default states, and a node for the banner reward.
 */
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public interface IJackpotBannerView
    {
        ContainerNode RootNode { get; }
        void SetupText(string text);
        AbstractAction GetToAddAction();
        AbstractAction GetToFinishAction();
        AbstractAction GetToDefaultAction();
        AbstractNode GetBannerRewardNode();
    }
}
