/*
 * Dice indicator that shows a dice value, with enable and disable switches.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public interface IDiceIndicatorView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// Appear returns a general AbstractAction, while choose and disappear return interval
        /// actions.
        /// </summary>
        AbstractAction GetAppearAction();
        AbstractIntervalAction GetChooseAction();
        AbstractIntervalAction GetDisappearAction();
        void SetDiceValue(int value);
        void Disable();
        void Enable();
    }
}
