/*
 * Magic wheel view: a read-only list of sector views, a collect event, a write-only angle, and
 * async appear, disappear, highlight and spin-to-sector calls. It also offers default and random
 * sector setups, hiding the collect button, and moving a reward view to a target node with
 * cancellation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface IMagicWheelView
    {
        event Action CollectClicked;

        IReadOnlyList<IMagicWheelSectorView> Sectors { get; }

        IFramePulse FramePulse { get; }

        float Angle { set; }

        Task AppearAsync();

        Task DisappearAsync();
        
        Task HighlightSectorAsync();

        Task SpinAsync(int sectorId);

        void SetRandomSector();

        void SetDefaultState();

        Task HideCollectButtonAsync();

        Task MoveRewardAsync(IContentView rewardView, IContentView targetNode, CancellationToken token);
        
        void MysteryFadeOut();
    }
}
