/*
 * Tile animation view that accepts tile nodes through AddTile and supplies a landing animation as
 * an interval action.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using ContentSystem.Scenes;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;
    using BB.Assets;

    public interface ITileAnimView : IContentView, IDisposableOwner, IDisposable
    {
        AbstractIntervalAction GetLandAction();

        void AddTile(AbstractNode tileView);
    }
}
