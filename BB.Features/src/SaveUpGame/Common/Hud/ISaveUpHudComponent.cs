/*
 * Declares the save-up HUD. It has four button click events, a frame pulse, and two rewards
 * components for board and event rewards. It updates the title from current and total counts, the
 * currency balance, the timer text and the last round badge. Enable and Disable toggle it, two
 * getters return animation actions for the currency panel and the panel, and elite widgets can be
 * added and removed.
 */
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Actions;
using System;

namespace BB.Features.SaveUpGame.Common.Hud
{
    public interface ISaveUpHudComponent
    {
        event Action RulesButtonClicked;
        event Action CurrencyButtonClicked;
        event Action MapButtonClicked;
        event Action EliteButtonClicked;

        IFramePulse FramePulse { get; }

        IRewardsComponent BoardRewardsComponent { get; }
        IRewardsComponent EventRewardsComponent { get; }

        void Enable();
        void Disable();
        void UpdateTitle(int current, int total);
        void UpdateCurrencyBalance(int value);
        void UpdateTimer(string text);
        void SetTimerExpired();
        void HideLastRoundBadge();
        void ShowLastRoundBadge();

        AbstractAction GetCurrencyPanelAction();
        AbstractAction GetPanelAnimationAction();

        void AddEliteWidget(ISaveUpHudEliteWidget eliteWidget);
        void RemoveEliteWidget(ISaveUpHudEliteWidget eliteWidget);
    }
}
