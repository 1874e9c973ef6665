/*
 * Fly animation view exposing separate start, idle and complete actions for the phases of a fly.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.Room.Common.Mods.ModViews
{
    public interface IModFlyAnimView : IContentView, IDisposableOwner
    {
        AbstractAction StartAction { get; }
        AbstractAction IdleAction { get; }
        AbstractAction CompleteAction { get; }
    }
}
