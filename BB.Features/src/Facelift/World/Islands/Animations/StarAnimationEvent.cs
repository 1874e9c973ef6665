/*
 * Animation event for one city star, adding the star's slot index.
 */
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.World.Islands.Animations
{
    public class StarAnimationEvent
        : AnimationEvent
    {
        public int StarIndex { get; set; }
    }
}
