/*
 * Asks for achievements to be processed for a city id and returns the response.
 */
using System.Threading.Tasks;

namespace BB.Features.ProcessAchievements.Communication
{
    public interface IProcessAchievementsApi
    {
        Task<ProcessAchievementsResponse> ProcessAchievementsAsync(int cityId);
    }
}
