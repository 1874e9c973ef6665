/*
 * Plays the daily credits flying animation for the final milestone wheel. A list of fly items
 * travels from fromNode to toNode using the fly items config, with the summary banner passed in,
 * and the token can cancel the returned task.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Animations
{
    internal interface IFinalMilestoneWheelAnimator
    {
        Task PlayDailyCreditsFlyingAnimationAsync(
            List<IFlyItemView> flyItems,
            FlyItemsConfig flyItemsConfig,
            IFinalMilestoneSummaryBannerView summaryBannerView,
            AbstractNode fromNode,
            AbstractNode toNode,
            CancellationToken token);
    }
}
