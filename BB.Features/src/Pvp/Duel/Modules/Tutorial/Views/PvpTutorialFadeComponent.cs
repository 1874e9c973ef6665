/*
 * Dims a canvas with a fade layer, while chosen nodes are drawn outside the dimming. The
 * constructor puts a FadeNode, set to the starting fade, inside a DedicatedRenderNode and adds
 * that node to the canvas. AddExclusions lets given nodes escape the fade until the returned
 * handle is disposed. AnimateAsync changes the fade level over time. Dispose removes the render
 * node from the canvas.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Views
{
    public class PvpTutorialFadeComponent : IDisposable
    {
        private readonly ContainerNode _canvas;
        private readonly FadeNode _fadeNode;
        private readonly DedicatedRenderNode _dedicatedRenderNode;

        public PvpTutorialFadeComponent(ContainerNode canvas, float defaultFade)
        {
            _canvas = canvas;
            _fadeNode = new FadeNode(_canvas.Game, defaultFade);
            _dedicatedRenderNode = new DedicatedRenderNode(_canvas.Game);
            _dedicatedRenderNode.AddChild(_fadeNode);
            _canvas.AddChild(_dedicatedRenderNode);
        }

        /// <summary>
        /// Each node gets its own exclusion. The returned handle removes exactly that batch, so
        /// other exclusions are left alone. If the handle is dropped, the batch stays in place
        /// until the render node itself is removed.
        /// </summary>
        public IDisposable AddExclusions(params AbstractNode[] nodes)
        {
            var exclusions = new System.Collections.Generic.List<IDedicatedRenderExclusion>(nodes.Length);
            nodes.ForEach(n =>
            {
                var exclusion = new WidgetsFromRegularExclusion(n, true);
                exclusions.Add(exclusion);
                _dedicatedRenderNode.AddExclusions(exclusion);
            });
            return new DisposableSource(() => _dedicatedRenderNode.RemoveExclusions(exclusions.ToArray()));
        }

        /// <summary>
        /// Moves Fade linearly from `from` to `to` over durationMs. For example, 0 to 0.6 over 300
        /// ms gives 0.3 at the 150 ms mark. The frame pulse of the fade node drives it, and the
        /// token can stop it.
        /// </summary>
        public Task AnimateAsync(float from, float to, int durationMs, CancellationToken token)
        {
            var action = new InterpolateIntervalAction<float>()
                .WithInterpolateFunction(MathHelper.LinearFloatInterpolationDelegate)
                .WithValues(from, to)
                .WithDuration(durationMs)
                .WithAction(v => _fadeNode.Fade = v);
            return action.StartActionAsync(_fadeNode.GetFramePulse(), token);
        }

        public void Dispose()
        {
            _canvas.RemoveChild(_dedicatedRenderNode, ComponentRemoveMode.Dispose);
        }
    }
}
