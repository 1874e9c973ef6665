/*
 * Full drawing record from the server. It adds order number, status, total and painted area
 * counts, and reward views to the short form's fields.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Coloring.Common.Models.Drawing;

namespace BB.Features.Coloring.Common.Communication.Dto.Drawing
{
    internal class ColoringDrawingDto : ColoringDrawingShortDto
    {
        public int orderNumber;

        public ColoringDrawingStatus status;

        public int areasTotalCount;

        public int areasPainted;

        public RewardDto[] rewardViews;
    }
}
