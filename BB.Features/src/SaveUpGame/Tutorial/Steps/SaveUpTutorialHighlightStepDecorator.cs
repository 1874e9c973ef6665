/*
 * Attaches a fresh dedicated render node to the container for the duration of the inner step and
 * registers the target nodes as its render exclusions. Clickable targets use
 * WidgetsFromRegularExclusion, others RegularExclusion.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Scene.Renderers;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Highlights non-darkened region from render exclusions.
    /// </summary>
    public class SaveUpTutorialHighlightStepDecorator : ISaveUpTutorialStep
    {
        private readonly ISaveUpTutorialStep _innerStep;
        private readonly ContainerNode _containerNode;

        private readonly bool _isClickable;
        private readonly AbstractNode[] _highlightTargets;

        /// <summary>
        /// highlightTargets is a params array; with none given, the render node is attached with no
        /// exclusions.
        /// </summary>
        public SaveUpTutorialHighlightStepDecorator(ISaveUpTutorialStep innerStep, ContainerNode containerNode, bool isClickable = false, params AbstractNode[] highlightTargets)
        {
            _innerStep = innerStep;

            _containerNode = containerNode;

            _isClickable = isClickable;

            _highlightTargets = highlightTargets;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            // A new render node per execution means nothing carries over between runs.
            var dedicatedRenderNode = new DedicatedRenderNode(_containerNode.Game);

            var exclusions = _highlightTargets.SelectArray(n =>
                (_isClickable
                    ? (IDedicatedRenderExclusion)new WidgetsFromRegularExclusion(n, _isClickable)
                    : new RegularExclusion(n))
            );

            // Exclusions are built before the try, so the finally block removes exactly the same
            // instances that were added.
            try
            {
                _containerNode.AddChild(dedicatedRenderNode);

                dedicatedRenderNode.AddExclusions(exclusions);

                return await _innerStep.ExecuteAsync(cancellationToken);
            }
            finally
            {
                // Cleanup runs on return, cancellation or exception, removing the exclusions
                // before detaching the node.
                dedicatedRenderNode.RemoveExclusions(exclusions);

                _containerNode.RemoveChild(dedicatedRenderNode);
            }
        }
    }
}
