/*
 * One hidden item in a level with an Id and a position. It raises Clicked, can be shown or hidden,
 * and supplies a collect action that takes whether a hint was used.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    using System;
    using Monosyne;
    using Monosyne.Actions.Interval;

    internal interface IHiddenObjectsItemComponent
    {
        event Action Clicked;

        int Id { get; }

        IFramePulse FramePulse { get; }

        Vector2D Position { get; }

        void SetVisibility(bool isVisible);

        AbstractIntervalAction GetCollectAction(bool isHintUsed);

        void Enable();
    }
}
