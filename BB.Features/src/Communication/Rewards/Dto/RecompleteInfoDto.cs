/*
 * Recompletion state inside reward options.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class RecompleteInfoDto
    {
        public int round;
        public bool is_enabled;
        public bool is_cap_reached;
    }
}
