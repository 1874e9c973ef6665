/*
 * Hints element of the saga screen, separate from the level's hints component of the same name. It
 * raises Clicked and exposes teaser and free-hints tooltips and a frame pulse. It sets or animates
 * its balance, takes a bottom balance threshold, and is disposable.
 */
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.HiddenObjects.Minigame.Saga.Components
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    internal interface IHiddenObjectsHintsComponent: IDisposable
    {
        event Action Clicked;

        ITooltipComponent TeaserTooltipComponent { get; }

        ITooltipComponent FreeHintsTooltipComponent { get; }

        IFramePulse FramePulse { get; }

        void SetBalance(int balance);

        Task UpdateBalanceAsync(int oldValue, int newValue, CancellationToken token);

        void SetBalanceBottomThreshold(int balanceBottomThreshold);
    }
}
