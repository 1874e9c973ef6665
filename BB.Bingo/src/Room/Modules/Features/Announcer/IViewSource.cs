using BB.Assets;

namespace BB.Bingo.Room.Modules.Features.Announcer
{
    /// <summary>
    /// A scene loaded from an explicit path that holds an announcer view: Source is the view made
    /// over the loaded scene, for a view whose type names no scene path of its own.
    /// </summary>
    internal interface IViewSource<out TView> : IContentView
    {
        TView Source { get; }
    }
}
