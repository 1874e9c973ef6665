/*
 * Registers a coin collection animation built from coin views, a from and a to star view, a source
 * container node and a delay in milliseconds. Registration returns an IDisposable handle, and
 * Result is a separate task to await.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.Ftue.PowerupStore {
    public interface IFtueCollectCoinsAnimator {
        Task<IDisposable> RegisterAnimationAsync(
            IReadOnlyList<IFtuePowerupsCoinView> coinViews,
            IFtuePowerupsStarsView starsFromView,
            IFtuePowerupsStarsView starsToView,
            ContainerNode fromNode,
            int coinsFlyDelayMs,
            IViewContext viewContext,
            CancellationToken token);

        Task Result { get; }
    }
}
