/*
 * Main screen view contract. It raises Shown and info button events and exposes placeholder
 * containers for the wheel, retention progress, fish tank, summary banner, cat, PrsStatus and
 * daily credits widget. It also exposes four AbstractNodes whose names match HighlightableTargetId
 * members, and it builds the water-flow action and the background celebration actions.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Views.Animations;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.BlitzyFortune.Views
{
    internal interface IBlitzyFortuneView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action Shown;

        event Action InfoButtonClicked;

        ContainerNode WheelPlaceholder { get; }

        ContainerNode RetentionProgressPlaceholder { get; }

        ContainerNode FishTankPlaceholder { get; }

        ContainerNode SummaryBannerPlaceholder { get; }

        ContainerNode CatPlaceholder { get; }

        ContainerNode PrsStatusPlaceholder { get; }

        ContainerNode DailyCreditsWidgetPlaceholder { get; }

        AbstractNode FireworksHighlightTarget { get; }

        AbstractNode ConfettiHighlightTarget { get; }

        AbstractNode ConfettiOnWheelHighlightTarget { get; }

        AbstractNode FishTankStand { get; }

        AbstractAction GetWaterFlowsAnimation();

        AbstractAction GetBackgroundCelebrationAnimation(BackgroundCelebrationAnimationType type);
    }
}
