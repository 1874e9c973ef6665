/*
 * Crafting campaign data: end time, description text and a banner feature id.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class CampaignDto
    {
        public long end_time;
        public string description;
        public ulong banner_feature_id;
    }
}
