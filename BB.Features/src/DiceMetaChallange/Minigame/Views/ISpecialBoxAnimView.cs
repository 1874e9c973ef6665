/*
 * Hands out a special box's appear and play animations as interval actions, leaving when and in
 * what order they run to the caller.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;

    public interface ISpecialBoxAnimView : IContentView, IDisposableOwner, IDisposable
    {
        AbstractIntervalAction GetAppearAction();

        AbstractIntervalAction GetPlayAction();
    }
}
