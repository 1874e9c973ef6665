/*
 * Hidden objects data. Its points field is nullable, so an absent value stays null instead of 0.
 */
using BB.Features.HiddenObjects.Common.Models;

namespace BB.Features.Communication.Rewards.Dto
{
    public class HiddenObjectsDto
    {
        public int id;
        public int themeId;
        public HiddenObjectsItemType itemType;
        public int? points;
    }
}
