/*
 * Handles a progressive jackpot win amount, paired either with a feed post model or with a city
 * id.
 */
using System.Threading.Tasks;
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    public interface IProgressiveJackpotWinHandler
    {
        Task HandleAsync(long amount, FeedpostModel shahingInfo);
        Task HandleAsync(long amount, int cityId);
    }
}
