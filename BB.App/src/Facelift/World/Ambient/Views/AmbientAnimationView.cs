/*
 * Wraps a loaded animation content node as an ambient animation view. The constructor casts the
 * content to IControlComponentHolder, so content without that interface fails with an invalid
 * cast. PlayAsync switches the control to its "play" state, wrapped with the token's cancellation
 * helper. LayerId exposes the content's Id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Ambient.Views
{
    internal class AmbientAnimationView : ContentView, IAmbientAnimationView
    {
        private readonly IControlComponentHolder _control;
        
        public AmbientAnimationView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            _control = (IControlComponentHolder)content;
        }

        public string LayerId => Content.Id;

        public Task PlayAsync(CancellationToken token)
        {
            return _control.ToStateSafeAsync("play").WithFastCancellationSafe(token);
        }
    }
}
