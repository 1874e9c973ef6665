/*
 * Content view for miss clicks and penalties, placed by a position and a corner from
 * PenaltyLabelLocation. It supplies a miss-click action that can be muted and a penalty action for
 * a number of seconds.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    using BB.Assets;
    using BB.Features.HiddenObjects.Minigame.Level.Common;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Actions.Interval;

    internal interface IHiddenObjectsPenaltyView : IContentView, IDisposableOwner
    {
        IFramePulse FramePulse { get; }

        void SetPosition(Vector2D position);

        void SetPenaltyLocation(PenaltyLabelLocation location);

        AbstractIntervalAction GetMissClickAction(bool isMuted);

        AbstractIntervalAction GetPenaltyAction(int penaltySeconds);
    }
}
