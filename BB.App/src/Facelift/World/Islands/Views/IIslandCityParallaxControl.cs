/*
 * Declares a parallax control handling a float offset change, plus SetInitialPosition.
 */
namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandCityParallaxControl
    {
        void HandleOffsetChange(float offset);

        void SetInitialPosition();
    }
}
