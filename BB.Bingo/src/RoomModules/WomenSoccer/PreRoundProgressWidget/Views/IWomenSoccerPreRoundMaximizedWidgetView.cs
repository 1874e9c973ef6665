/*
 * Maximized pre-round widget: a cancellable content view that returns Unit. It repeats the
 * placeholder size and progress setter next to its own progress bar component, and it takes
 * milestone views as an array. It applies a mode and scroll damping and resistance, and it shows
 * or hides with an optional newAnimation flag that defaults to false.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundMaximizedWidgetView
        : IContentViewWithResult<Unit>,
          ICancallable
    {
        float MilestonesPlaceholderLength { get; }
        float MilestonesPlaceholderHeight { get; }

        IWomenSoccerPreRoundMaximizedWidgetProgressBarComponent ProgressBarComponent { get; }

        IRewardsComponent GrandRewardsComponent { get; }

        void SetProgress(float value);
        void SetMode(int modeIndex);
        void SetupScrollBehaviour(float damping, float resistance);
        Task ShowAsync(bool newAnimation = false);
        Task HideAsync(bool newAnimation = false);
        void AddMilestoneViews(IWomenSoccerPreRoundMaximizedWidgetMilestoneView[] views);
    }
}
