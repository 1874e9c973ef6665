/*
 * Achievement state view with share buttons; it is shown for an achievement name and id and hidden
 * again as awaitable tasks.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.Achievements.RoundSummary
{
    internal interface IAchievementStateView : IRoundSummaryStateViewWithShare
    {
        Task ShowAsync(string name, int id);
        Task HideAsync();

        void HideAchievementItem();
    }
}
