/*
 * Describes a fade template view that exposes a string resource tag.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp.View
{
    internal interface IFadeTemplateView : IContentView, IDisposableOwner
    {
        string ResourceTag { get; }
    }
}
