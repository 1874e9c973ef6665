/*
 * Jackpot dice sign taking an int mode and both the current and the old text. It has show and hide
 * actions and a reward placeholder node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public interface IJackpotDiceSignView : IContentView, IDisposableOwner
    {
        void SetMode(int mode);
        void SetText(string currentText, string oldText);
        AbstractAction GetHideSignAction();
        AbstractAction GetShowSignAction();
        AbstractNode GetRewardPlaceholder();
    }
}
