/*
 * Tooltip showing a reward amount, where the old text is optional and defaults to null. It has
 * play and hide actions.
 */
using Monosyne.Actions;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public interface IJackpotTooltipView
    {
        void SetAmount(string currentRewardText, string oldRewardText = null);
        AbstractAction Play();
        AbstractAction Hide();
    }
}
