/*
 * Auth-scope view that exposes a container node for tips.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.App.Login.Views.AuthScope
{
    public interface IAuthScopeView : IContentView
    {
        ContainerNode TipsPlaceholder { get; }
    }
}
