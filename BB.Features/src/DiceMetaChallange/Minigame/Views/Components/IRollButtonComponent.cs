/*
 * Raises argument-free events for a roll click, a long roll click and a stop click, and lets its
 * owner set the dice count and show, enable or disable the roll button.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    using System;

    public interface IRollButtonComponent
    {
        event Action RollClicked;
        event Action OnRollLongClicked;
        event Action StopClicked;

        void SetDiceCount(int count);

        void ShowRollButton();

        void DisableRollButton();

        void EnableRollButton();
    }
}
