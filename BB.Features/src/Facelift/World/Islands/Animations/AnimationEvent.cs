/*
 * Holds the data for island map animations. The base event identifies an island and a city index,
 * and the unlock variant adds the previous island, the previous city index and whether the island
 * itself became unlocked.
 */
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.World.Islands.Animations
{
    public class AnimationEvent
    {
        public IslandModel Island { get; set; }
        public int CityIndex { get; set; }
    }
    
    public class CityUnlockAnimationEvent : AnimationEvent
    {
        public IslandModel PreviousIsland { get; set; }
        public int PreviousCityIndex { get; set; }
        public bool IslandUnlocked { get; set; }
    }
}
