/*
 * Reward arrow icon view whose single operation, Play, takes no arguments.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using ContentSystem.Scenes;
    using Monosyne.Scene.V3;
    using BB.Assets;

    public interface IRewardArrowIconView : IContentView, IDisposableOwner, IDisposable
    {
        void Play();
    }
}
