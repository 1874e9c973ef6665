/*
 * Result for leaving one city for another. The base game info keeps the city being left, and
 * TargetCityId holds the destination.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public class GameRedirectResult : GameResultBase
    {
        public readonly int TargetCityId;
        public readonly bool ShouldShowPostcard;

        public GameRedirectResult(int cityId, MapType targetMap, int targetCityId, ControllerBase controller)
            : base(cityId, targetMap, controller)
        {
            TargetCityId = targetCityId;
        }

        /// <summary>
        /// Chains to the four-argument constructor, then sets the flag; callers using that shorter
        /// constructor leave ShouldShowPostcard false.
        /// </summary>
        public GameRedirectResult(int cityId, MapType targetMap, int targetCityId, ControllerBase controller, bool shouldShowPostcard)
            : this(cityId, targetMap, targetCityId, controller)
        {
            ShouldShowPostcard = shouldShowPostcard;
        }

        public override string ToString()
        {
            return $"{GetType()}: To {TargetCityId}";
        }
    }
}
