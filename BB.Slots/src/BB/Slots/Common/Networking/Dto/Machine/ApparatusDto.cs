/*
 * Groups one apparatus: its info, render rectangles, cell groups, payline groups and the ids of
 * its reels.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ApparatusDto
    {
        public ApparatusInfoDto info;
        public RenderRectanglesDto[] renderRectangles;
        public CellGroupDto[] cellGroups;
        public PaylineGroupDto[] paylineGroups;
        public int[] reelsIds;
    }
}
