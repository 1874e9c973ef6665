/*
 * Scrollable pre-round progress widget that completes with a bool result and is disposable. It
 * takes scroll damping and resistance, a list of content element views, a background, and a
 * character view with an offset ratio. It hands out tier reward and tool components by number.
 */
using BB.Assets;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal interface IObstacleTrailPreRoundMaximizedProgressWidgetView : IContentViewWithResult<bool>, System.IDisposable
    {
        void SetupScrollBehaviour(float damping, float resistance);
        void SetContent(IReadOnlyList<IContentView> contentElementViews);
        void SetBackground(IContentView background);
        void SetupProgress(IContentView characterView, float characterOffsetRatio);
        IObstacleTrailPreRoundMaximizedTierRewardsComponent GetTierRewardsComponent(int tierNumber);
        IObstacleTrailPreRoundMaximizedToolComponent GetToolComponent(int toolNumber);

        Task ShowAsync();
        Task HideAsync();
    }
}
