/*
 * Progress map component that adds milestones from round models paired with map views, clears them
 * and sets progress.
 */
namespace BB.Features.Craft.MiniGame.ProgressMap.Views.Components
{
    using System.Collections.Generic;
    using BB.Features.Craft.Common.Models;
    using BB.Features.Craft.MiniGame.ProgressMap.Views;

    internal interface ICraftProgressMapComponent
    {
        void AddMilestones(
            IReadOnlyCollection<CraftMapRoundModel> roundModels,
            IReadOnlyCollection<ICraftProgressMapView> craftMapProgressViews);
        
        void ClearMilestones();
        
        /// <summary>
        /// min defaults to zero, so SetProgress(3, 10) treats the range as zero to ten.
        /// </summary>
        void SetProgress(int value, int max, int min = 0);
    }
}
