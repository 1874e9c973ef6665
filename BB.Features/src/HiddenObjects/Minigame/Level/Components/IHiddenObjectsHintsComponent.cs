/*
 * Hints button of a level. It raises Clicked, supplies an action for using a hint, shows a warning
 * and can be enabled or disabled. It can also set its balance or animate it from an old value to a
 * new one.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Monosyne.Actions;

    internal interface IHiddenObjectsHintsComponent
    {
        event Action Clicked;

        AbstractAction GetUseAction();

        void SetBalance(int balance);

        void ShowWarning();

        void Enable();

        void Disable();

        Task UpdateBalanceAsync(int oldValue, int newValue, CancellationToken token);
    }
}
