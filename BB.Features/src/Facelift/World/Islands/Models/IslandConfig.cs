/*
 * Immutable island settings holding the wheel scroll sensitivity, with a Default of 3.
 */
namespace BB.Features.Facelift.World.Islands.Models
{
    public class IslandConfig
    {
        public static readonly IslandConfig Default = new IslandConfig(wheelScrollSensitivity: 3f);
        
        public readonly float WheelScrollSensitivity;

        public IslandConfig(float wheelScrollSensitivity)
        {
            WheelScrollSensitivity = wheelScrollSensitivity;
        }
    }
}
