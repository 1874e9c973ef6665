/*
 * Puts a fade overlay on the tutorial canvas: a FadeNode inside a DedicatedRenderNode is added
 * when the holder is built and removed when it is disposed. The fade amount can be set directly or
 * animated linearly over a duration driven by the canvas frame pulse, and exclusions and draw
 * order are applied to the render node.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Tutorial
{
    public class TutorialFadeHolder : IDisposable
    {
        private readonly ITutorialStepsContext _stepsContext;
        private readonly FadeNode _fadeNode;
        private readonly DedicatedRenderNode _dedicatedRenderNode;

        public TutorialFadeHolder(ITutorialStepsContext stepsContext, float fadeRate = 0.75f)
        {
            _stepsContext = stepsContext;

            var game = _stepsContext.CanvasScene.Game;

            _fadeNode = new FadeNode(game, fadeRate);
            _dedicatedRenderNode = new DedicatedRenderNode(game);

            _dedicatedRenderNode.AddChild(_fadeNode);
            _stepsContext.CanvasScene.AddChild(_dedicatedRenderNode);
        }

        public async Task ChangeFadeAsync(float from, float to, float duration = 2000)
        {
            using (var animator = new Animator(_stepsContext.CanvasScene.GetFramePulse()))
            {
                // Each frame the animator passes the interpolated value to SetFadeAmount; with
                // from 0, to 0.75 and duration 2000, the amount halfway through is 0.375.
                animator.LinearInterpolation(duration, from, to, SetFadeAmount);

                await animator.AnimateAsync();
            }
        }

        public Task FadeInAsync(float to = 0.75f, float duration = 2000)
        {
            return ChangeFadeAsync(0, to, duration);
        }

        public Task FadeOutAsync(float from = 0.75f, float duration = 2000)
        {
            return ChangeFadeAsync(from, 0, duration);
        }

        public void SetFadeAmount(float amount)
        {
            _fadeNode.Fade = amount;
        }

        public IDisposable AddExclusions(params IDedicatedRenderExclusion[] exclusions)
        {
            _dedicatedRenderNode.AddExclusions(exclusions);
            // The returned handle removes exactly the exclusions added by this call, so several
            // callers can add and remove their own sets independently.
            return new DisposableSource(() => _dedicatedRenderNode.RemoveExclusions(exclusions));
        }

        public void Dispose()
        {
            // Only the render node is detached from the canvas; the fade node goes with it as its
            // child.
            _stepsContext.CanvasScene.RemoveChild(_dedicatedRenderNode);
        }

        public void SetDrawOrder(int drawOrder)
        {
            _dedicatedRenderNode.DrawOrder = drawOrder;
        }
    }
}
