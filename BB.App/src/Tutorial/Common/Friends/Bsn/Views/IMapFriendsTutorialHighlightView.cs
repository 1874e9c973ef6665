/*
 * Highlight view with a placeholder node that hides asynchronously.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common.Friends.Bsn.Views
{
    interface IMapFriendsTutorialHighlightView : IContentView
    {
        ContainerNode Placeholder { get; }

        Task HideAsync();
    }
}
