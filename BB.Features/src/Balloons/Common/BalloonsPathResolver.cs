/*
 * Returns one fixed path to the balloons boost icon object in the external library.
 */
namespace BB.Features.Balloons.Common
{
    public class BalloonsPathResolver : IBalloonsPathResolver
    {
        public string GetBoostRewardViewPath()
        {
            return "external/features/lib/balloons_boost_icon.object";
        }
    }
}
