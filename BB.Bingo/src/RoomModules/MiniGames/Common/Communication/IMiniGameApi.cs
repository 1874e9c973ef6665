/*
 * Declares the async mini-game server calls: performing a step from step info and sending a
 * tooltip impression.
 */
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.MiniGames.Common.Communication
{
    public interface IMiniGameApi
    {
        Task<MiniGameResponse> PerformStepAsync(MiniGameStepInfo stepInfo);

        Task<MiniGameTooltipImpressionResponse> SendTooltipImpressionAsync();
    }
}
