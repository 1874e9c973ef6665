/*
 * Jackpot win animation view with a play action and a reward placeholder node. Reward text can be
 * set directly or reached through the exposed text node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public interface IDiceJackpotWinAnimView : IContentView, IDisposableOwner
    {
        AbstractAction GetPlayAction();
        void SetRewardText(string text);

        AbstractTextRendererNode GetTextNode();

        AbstractNode RewardPlaceholder { get; }
    }
}
