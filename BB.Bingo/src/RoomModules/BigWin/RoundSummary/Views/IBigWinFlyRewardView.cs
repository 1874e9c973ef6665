/*
 * A flying reward view that takes an icon, flies it, exposes FlyDurationMs as a float and hides
 * asynchronously.
 */
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    interface IBigWinFlyRewardView : IContentView
    {
        float FlyDurationMs { get; }
        void SetIcon(IContentView rewardView);
        void Fly();
        System.Threading.Tasks.Task HideAsync();
    }
}
