/*
 * Asynchronously reports the stars first-time user experience impression.
 */
using System.Threading.Tasks;

namespace BB.Features.Stars.Communication
{
    public interface IStarsApi
    {
        Task FirstTimeUserExperienceImpressionAsync();
    }
}
