/*
 * One milestone on the progress bar, identified by Id and bound from a milestone model. It has a
 * rewards component, a tooltip, async collect animations, and an update animation that takes a
 * last-milestone flag.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpProgressMilestoneView : IContentView, IDisposableOwner
    {
        int Id { get; }
        IRewardsComponent RewardsComponent { get; }

        void SetData(PvpProgressMilestoneModel milestone);
        void ShowRewardsTooltip();
        Task CollectArenaKeyAsync();
        Task CollectRewardsAsync();
        Task AnimateUpdateAsync(bool isLastMilestone);
    }
}
