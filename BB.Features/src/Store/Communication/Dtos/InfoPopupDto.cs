/*
 * Info popup payload that pairs popup rendering data with loot tooltip information.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.LootInformation.Dtos;

namespace BB.Features.Store.Communication.Dtos
{
    public class InfoPopupDto
    {
        public RenderingDto popup;
        public LootInfoTooltipDto loot_tooltip_info;
    }
}
