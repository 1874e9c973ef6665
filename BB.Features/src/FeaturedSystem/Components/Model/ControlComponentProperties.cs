/*
 * Immutable holder for a single control state string.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ControlComponentProperties
    {
        public readonly string State;

        public ControlComponentProperties(string state)
        {
            State = state;
        }
    }
}
