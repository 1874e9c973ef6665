/*
 * Fills the final-milestone summary banner with a daily-credits amount and a duration in days. It
 * also exposes the node where a flying daily-credits item is placed and a particle animation.
 * Every node is resolved by id in the constructor, so a missing id fails when the view is built
 * rather than on first use.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Actions;
using Monosyne.Authoring;
using Monosyne.Core;
using Monosyne.Scene;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.Rendering;
using Monosyne.Content;
using Monosyne.Resources;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views
{
    internal class FinalMilestoneSummaryBannerView : SummaryBannerViewBase, IFinalMilestoneSummaryBannerView
    {
        private readonly AbstractTextRendererNode _dailyCreditsAmountNode;
        private readonly AbstractTextRendererNode _dailyCreditsDurationNode;
        private readonly IControlComponentHolder _dailyCreditsParticlesStates;

        public FinalMilestoneSummaryBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _dailyCreditsAmountNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_credits_amount");
            _dailyCreditsDurationNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_days");
            DailyCreditsFlyingItemPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("flying_item_ph");
            // Holds the states that drive the particle effect. It is read only through
            // GetDailyCreditsParticlesAnimation.
            _dailyCreditsParticlesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("daily_credits_particles_states");
        }

        public AbstractNode DailyCreditsFlyingItemPlaceholder { get; }

        public void SetDailyCreditsAmount(int amount)
        {
            // Written with int.ToString(), so 1500 appears as "1500" with no grouping and a
            // negative value keeps its minus sign.
            _dailyCreditsAmountNode.SetText(amount.ToString());
        }

        public void SetDailyCreditsDuration(int duration)
        {
            _dailyCreditsDurationNode.SetText(duration.ToString());
        }

        /// <summary>
        /// Only builds the action that switches the particles to the "play" state. Nothing plays
        /// until the caller runs the returned action.
        /// </summary>
        public AbstractAction GetDailyCreditsParticlesAnimation()
        {
            return _dailyCreditsParticlesStates.GetActionToChangeStateAndWait("play");
        }
    }
}
