/*
 * Supplies the path of the balloons boost reward view as a string.
 */
namespace BB.Features.Balloons.Common
{
    public interface IBalloonsPathResolver
    {
        string GetBoostRewardViewPath();
    }
}
