/*
 * Reward arrow text view whose one member writes an integer count into the arrow count label.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using ContentSystem.Scenes;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using BB.Assets;

    public interface IRewardArrowText : IContentView, IDisposableOwner, IDisposable
    {
        void SetArrowCountLabel(int count);
    }
}
