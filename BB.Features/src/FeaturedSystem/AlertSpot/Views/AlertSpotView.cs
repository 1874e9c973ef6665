/*
 * Hosts a single alert-spot content view and drives its show, hide and pulse animations through
 * named states on one animation component. The controller uses two instances: it fills one,
 * animates it in while the other animates out, then clears the old one. The frame pulse of the
 * same animation component also drives its timed waits.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;
using PackageAttributes;

namespace BB.Features.FeaturedSystem.AlertSpot.Views
{
    [SceneResource("builtin/hud/alert_spot", "scene@.object")]
    public class AlertSpotView : ContentView, IAlertSpotView
    {
        #region Private fields

        private readonly ContainerNode _content;
        private readonly IControlComponentHolder _animation;

        #endregion

        #region Constructors & Destructor

        public AlertSpotView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // FindByIdAndVerify is used for both nodes, so the scene must contain nodes with the
            // ids "animation" and "content".
            _animation = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation");
            _content = rootNode.FindByIdAndVerify<ContainerNode>("content");
        }

        #endregion

        #region Implementation of IAlertSpotView

        public void SetContent(IContentView content)
        {
            // Only one content view is allowed at a time, so callers must call RemoveContent
            // before they set new content.
            if (_content.Children.Count > 0)
                throw new InvalidOperationException();

            _content.AddChild(content);
        }

        public void RemoveContent()
        {
            _content.RemoveAllChildren();
        }

        public Task PulsateAsync(CancellationToken token)
        {
            return _animation.ToStateAsync("anim", token);
        }

        public Task ShowAsync(CancellationToken token)
        {
            // Showing lowers the draw order by one and hiding raises it by one. During a swap the
            // incoming and outgoing hosts therefore differ by two, and each show/hide pair leaves
            // the value unchanged.
            Content.DrawOrder--;
            return _animation.ToStateAsync("show", token);
        }

        public Task HideAsync(CancellationToken token)
        {
            Content.DrawOrder++;
            return _animation.ToStateAsync("hide", token);
        }

        public Task WaitAsync(TimeSpan timeSpan, CancellationToken token)
        {
            // The wait is counted on the animation component's frame pulse rather than wall-clock
            // time.
            return GameTimer.Wait(timeSpan, _animation.FramePulse, token);
        }

        #endregion
    }
}
