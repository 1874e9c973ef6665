/*
 * Instant rewards content view placed by SetPosition and revealed by the interval action from
 * GetShowAction, with its rewards component exposed.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    using BB.Assets;
    using BB.Features.Views.Components;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Actions.Interval;

    internal interface IHiddenObjectsInstantRewardsView : IContentView, IDisposableOwner
    {
        IRewardsComponent InstantRewardsComponent { get; }

        void SetPosition(Vector2D position);

        AbstractIntervalAction GetShowAction();
    }
}
