/*
 * Shows one highlight scene at a time under a fade node added to the canvas. Each scene is a
 * dedicated render node that excludes the target nodes. The fade node is created on the first
 * request and fades from 0 to 0.8 over 200 ms. A later request replaces the active scene without
 * fading again. Disposing the active scene's handle fades back to 0 and then tears everything
 * down. Disposing a replaced scene's handle only stops that scene.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal sealed class HighlightedSceneHolder : IHighlightedSceneHolder, IDisposable
    {
        private const float FadeNodeMaxFade = 0.8f;
        private const float FadeNodeMinFade = 0f;
        private const int FadeNodeAnimationDurationMs = 200;
        
        private readonly ContainerNode _highlightingCanvas;
        
        private FadeNode _fadeNode;
        private DedicatedRenderNode _activeScene;
        private AbstractAction _closeHighlightingAction;

        public HighlightedSceneHolder(ContainerNode highlightingCanvas)
        {
            _highlightingCanvas = highlightingCanvas;
        }

        public IDisposable HighlightScene(AbstractNode[] highlightTargets)
        {
            // Settles any running fade-out before the fade node is checked, so a new request does
            // not race the teardown.
            CheckForClosing();
            
            if (_fadeNode == null)
            {
                Initialize();
            }
            
            var newHighlightingScene = GetHighlightContainer(highlightTargets);

            _fadeNode.AddChildAsLast(newHighlightingScene);
            
            StartHighlighting(newHighlightingScene);
            
            // The handle captures this particular scene. Disposing it later lets StopHighlighting
            // tell whether that scene is still the active one.
            return new Disposable(() => StopHighlighting(newHighlightingScene));
        }

        public void Dispose() => DeInitialize();

        /// <summary>
        /// Two ongoing scene highlight selections may cause
        /// a race condition here whilst the closing fadeout is still active
        /// This method settles the fadeNode if it's still closing.
        /// </summary>
        private void CheckForClosing()
        {
            if (_closeHighlightingAction == null)
                return;
            
            _closeHighlightingAction.End();
            _closeHighlightingAction = null;
            // Restores full dimming, since the interrupted fade-out stopped partway down.
            _fadeNode.Fade = FadeNodeMaxFade;
        }

        #region Internals

        private void Initialize()
        {
            _fadeNode = new FadeNode(_highlightingCanvas.Game, FadeNodeMinFade);
            // Computes the fade node's world parameters from the canvas transform before attaching
            // it.
            _fadeNode.TransformModel.CalculateWorldParams(_highlightingCanvas.TransformModel);
            _highlightingCanvas.AddChildAsLast(_fadeNode);
        }

        private void DeInitialize()
        {
            ClearScene();
            
            if (_fadeNode != null)
            {
                _highlightingCanvas.RemoveChild(_fadeNode, ComponentRemoveMode.Dispose);
                _fadeNode = null;
            }
        }

        private void ClearScene()
        {
            if (_activeScene == null)
                return;

            StopScene(_activeScene);
                
            _activeScene = null;
        }

        private DedicatedRenderNode GetHighlightContainer(IReadOnlyCollection<AbstractNode> highlightTargets)
        {
            var container = new DedicatedRenderNode(_highlightingCanvas.Game);
            // Every target becomes an exclusion of the dedicated render node.
            var exclusions = highlightTargets.SelectArray(exclusion => 
                new RegularExclusion(exclusion) as IDedicatedRenderExclusion);
            
            container.AddExclusions(exclusions);

            return container;
        }

        private void StartHighlighting(DedicatedRenderNode scene)
        {
            // Only a request with no active scene fades in. After an interrupted fade-out the old
            // scene is still active, so it is swapped out with no fade-in, and the fade stays at
            // 0.8.
            if (_activeScene == null)
            {
                CreateFadeAction(_fadeNode, FadeNodeMinFade, FadeNodeMaxFade)
                    .StartAction(_highlightingCanvas.GetFramePulse());
            }
            else
            {
                StopScene(_activeScene);
            }
            
            _activeScene = scene;
        }

        private static void StopScene(DedicatedRenderNode scene)
        {
            if (scene.HasParent())
                scene.RemoveFromParent(ComponentRemoveMode.None);
            
            scene.Dispose();
        }

        private void StopHighlighting(DedicatedRenderNode scene)
        {
            // Only the active scene's handle closes the highlighter. A handle for a scene that was
            // already replaced goes through StopScene, which detaches the scene only if it still
            // has a parent.
            if (_activeScene == scene)
            {
                CloseHighlighter();
            }
            else
            {
                StopScene(scene);
            }
        }

        private void CloseHighlighter()
        {
            _closeHighlightingAction = GetStopHighlightingAction();
            // Clearing the field when the action is done lets CheckForClosing tell whether a
            // fade-out is still running.
            _closeHighlightingAction.Done += () => _closeHighlightingAction = null;
            _closeHighlightingAction.StartAction(_highlightingCanvas.GetFramePulse());
        }

        private AbstractAction GetStopHighlightingAction()
        {
            // Fades from 0.8 back to 0. DeInitialize then stops the active scene and removes the
            // fade node, so the next request builds a new one.
            return new Sequence(CreateFadeAction(_fadeNode, FadeNodeMaxFade, FadeNodeMinFade), new FuncAction(DeInitialize, false));
        }

        private static AbstractAction CreateFadeAction(FadeNode fadeNode, float startValue, float endValue)
        {
            return new InterpolateIntervalAction<float>()
                .WithParameters(FadeNodeAnimationDurationMs, startValue, endValue, MathHelper.LinearInterpolation)
                .WithAction(v => fadeNode.Fade = v);
        }

        #endregion
    }
}
