/*
 * Full drawing model that adds order, area counts, reward models and a status to the basic
 * drawing. Status is the only member that can change after construction, because its setter is
 * private and only Unlock writes it later.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Coloring.Common.Models.Drawing
{
    internal class ColoringDrawingModel : ColoringDrawingBasicModel
    {
        public readonly int OrderNumber;
        public readonly int AreasTotalCount;
        /// <summary>
        /// Not checked against AreasTotalCount here, so any ratio built from the two relies on the
        /// caller's values.
        /// </summary>
        public readonly int AreasPainted;
        public readonly RewardModel[] RewardViews;

        public ColoringDrawingModel(int id, int themeId, bool isBonus, int orderNumber, ColoringDrawingStatus status, int areasTotalCount, int areasPainted, ColoringDrawingAreaModel[] areas, RewardModel[] rewardViews) : base(id, themeId, isBonus, areas)
        {
            OrderNumber = orderNumber;
            Status = status;
            AreasTotalCount = areasTotalCount;
            AreasPainted = areasPainted;
            RewardViews = rewardViews;
        }

        public ColoringDrawingStatus Status
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Does not look at the current status: Unlock on a drawing in any state sets it to Empty.
        /// </summary>
        public void Unlock()
        {
            Status = ColoringDrawingStatus.Empty;
        }
    }
}
