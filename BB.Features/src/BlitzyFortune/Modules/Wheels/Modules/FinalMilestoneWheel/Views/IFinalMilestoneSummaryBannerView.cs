/*
 * A summary banner that also shows a daily credits amount and duration, exposes a placeholder node
 * for the flying credits item, and returns a particles animation as an action.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views
{
    internal interface IFinalMilestoneSummaryBannerView : ISummaryBannerView
    {
        AbstractNode DailyCreditsFlyingItemPlaceholder { get; }

        void SetDailyCreditsAmount(
            int amount);

        void SetDailyCreditsDuration(
            int duration);

        AbstractAction GetDailyCreditsParticlesAnimation();
    }
}
