/*
 * Crafting flags plus the campaign; used both in crafting responses and in the album's inflow.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class CraftingDto
    {
        public bool enabled;
        public bool is_new;
        public bool show_info_page;
        public bool eligible_to_spin;
        public CampaignDto campaign;
    }
}
