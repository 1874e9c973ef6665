/*
 * Pairs one tier view with its tier number and a progress value, all three supplied together
 * through Setup.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Craft.MiniGame.Views
{
    internal interface ICraftTierProgressiveView : IContentView, IDisposableOwner
    {
        ICraftTierView Tier { get; }
        int TierNumber { get; }

        void Setup(ICraftTierView tierView, int tierNumber, float progress);
    }
}
