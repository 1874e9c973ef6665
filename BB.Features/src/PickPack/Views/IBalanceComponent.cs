/*
 * Balance widget that takes its text as a preformatted string and raises Clicked. It exposes a
 * destination node for balance updates and interval actions for the update and recompletion
 * effects.
 */
using System;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    internal interface IBalanceComponent
    {
        event Action Clicked;
        
        AbstractNode BalanceUpdateDestinationNode { get; }
        AbstractTextRendererNode BalanceText { get; }

        void Show();
        void Hide();
        void SetBalance(string balance);

        AbstractIntervalAction GetUpdateAction();
        AbstractIntervalAction GetRecompletedAction();
    }
}
