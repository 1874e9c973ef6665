/*
 * Highlighting contract. Initialize takes the canvas container, and scene nodes are registered and
 * unregistered under HighlightableTargetId keys. Each Get... method returns an IDisposable for one
 * highlighting situation; the two wheel-spin variants depend on a BlackwhiteWonWedgesCombination.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal interface IBlitzyFortuneSceneHighlighter
    {
        void Initialize(ContainerNode highlightingCanvas);
        void RegisterHighlightableTarget(HighlightableTargetId id, AbstractNode node);
        void UnregisterHighlightableTarget(HighlightableTargetId id);
        IDisposable GetHighlightingAfterRegularWheelSpin(BlackwhiteWonWedgesCombination combination);
        IDisposable GetHighlightingAfterFinalMilestoneWheelSpin(BlackwhiteWonWedgesCombination combination);
        IDisposable GetHighlightingWhenProgressUpdating();
        IDisposable GetHighlightingWhenMilestoneCollecting();
        IDisposable GetHighlightingForUpdatesInFishTank();
    }
}
