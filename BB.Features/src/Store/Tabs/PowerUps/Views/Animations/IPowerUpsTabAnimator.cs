/*
 * Declares the power-ups tab animator, initialized with an IPowerUpsTabView and an IFramePulse.
 * Both play methods take the claimed power-ups as counts per PowerUpType, for example a count of 3
 * for one type.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tiles.FeaturedSystem;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.PowerUps.Views.Animations
{
    internal interface IPowerUpsTabAnimator
    {
        void Initialize(IPowerUpsTabView tabView, IFramePulse framePulse);

        /// <summary>
        /// Its tile, purchase component id and particles arguments match
        /// IPowerUpsTileAnimator.PlayParticlesAsync.
        /// </summary>
        Task PlayParticlesOnTileAndEnrollOnBalanceAnimationsAsync(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps,
            IFeaturedSystemTileView featuredSystemTileView,
            ulong purchaseComponentId, BB.Assets.IContentView particlesNode, CancellationToken token);
        Task PlayEnrollOnBalanceAnimationsAsync(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps, CancellationToken token);
    }
}
