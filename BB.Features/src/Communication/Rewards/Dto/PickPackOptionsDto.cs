/*
 * Pick pack mini-feature data inside reward options.
 */
using BB.Features.PickPack;

namespace BB.Features.Communication.Rewards.Dto
{
    public class PickPackOptionsDto
    {
        public int id;
        public string themeName;
        public PickPackItemType itemType;
        public int points;
    }
}
