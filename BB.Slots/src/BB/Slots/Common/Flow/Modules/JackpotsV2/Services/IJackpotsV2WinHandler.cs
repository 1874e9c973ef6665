/*
 * Handles a jackpot win amount together with its feed post, win index and currency id.
 */
using BB.Features.Feed.Model;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Services
{
	public interface IJackpotsV2WinHandler
	{
		Task HandleAsync(long amount, FeedpostModel shahingInfo, int winIndex, int winCurrencyId);
	}
}
