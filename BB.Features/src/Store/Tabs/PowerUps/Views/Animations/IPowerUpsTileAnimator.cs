/*
 * Declares the power-ups tab's particle animator: Initialize takes an IFramePulse, and
 * PlayParticlesAsync plays particles on a featured tile for the given purchase component id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Tiles.FeaturedSystem;
using Monosyne;

namespace BB.Features.Store.Tabs.PowerUps.Views.Animations
{
    internal interface IPowerUpsTileAnimator
    {
        void Initialize(IFramePulse framePulse);
        Task PlayParticlesAsync(IFeaturedSystemTileView featuredSystemTileView,
            ulong purchaseComponentId, BB.Assets.IContentView particlesNode, CancellationToken token);
    }
}
