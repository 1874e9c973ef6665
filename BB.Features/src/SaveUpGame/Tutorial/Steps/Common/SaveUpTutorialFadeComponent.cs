/*
 * Darkens a canvas for tutorial steps by placing a fade node inside a dedicated render node. That
 * render node is attached to the canvas as soon as the component is constructed. The fade level
 * can be animated, and exclusions can be registered on the render node. Dispose detaches the
 * render node from the canvas.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.SaveUpGame.Tutorial.Steps.Common
{
    public class SaveUpTutorialFadeComponent : IDisposable
    {
        private readonly ContainerNode _canvas;

        private readonly FadeNode _fadeNode;

        private readonly DedicatedRenderNode _dedicatedRenderNode;

        public SaveUpTutorialFadeComponent(ContainerNode canvas, float defaultFade)
        {
            _canvas = canvas;

            // The overlay starts at defaultFade, so it shows at that level before any animation
            // runs.
            _fadeNode = new FadeNode(_canvas.Game, defaultFade);
            _dedicatedRenderNode = new DedicatedRenderNode(_canvas.Game);

            _dedicatedRenderNode.AddChild(_fadeNode);

            _canvas.AddChild(_dedicatedRenderNode);
        }

        public Task AnimateAsync(float from, float to, int durationMs)
        {
            var animation = new InterpolateIntervalAction<float>()
                .WithInterpolateFunction(MathHelper.LinearFloatInterpolationDelegate)
                .WithValues(from, to)
                .WithDuration(durationMs)
                .WithAction(v => _fadeNode.Fade = v);

            // Interpolation is linear and advances on the fade node's frame pulse. For example,
            // going from 0 to 0.6 over 300 ms puts Fade near 0.3 at 150 ms.
            return ActionUtils.StartActionAsync(animation, NodeUtils.GetFramePulse(_fadeNode));
        }

        public IDisposable AddExclusions(params IDedicatedRenderExclusion[] exclusions)
        {
            _dedicatedRenderNode.AddExclusions(exclusions);

            // The returned disposable removes exactly the array that was added.
            return new DisposableSource(() => _dedicatedRenderNode.RemoveExclusions(exclusions));
        }

        public void Dispose()
        {
            _canvas.RemoveChild(_dedicatedRenderNode);
        }
    }
}
