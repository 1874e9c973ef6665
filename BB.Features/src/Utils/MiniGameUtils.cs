/*
 * Scene-graph helpers for minigame roots. The first wraps a root container in a
 * StateDependsOnAspectRatioNode built from two of its child nodes, found by id. The second
 * attaches a ProgressBarValueFromScaleBehavior as a display-mode-changed behavior.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;

namespace BB.Features.Utils
{
    public static class MiniGameUtils
    {
        /// <summary>
        /// Returns the new wrapper node, not the root, so callers work with the returned node. The
        /// ids default to "minigame" and "minigame_screen".
        /// </summary>
        public static ContainerNode WrapByStateDependsOnAspectRatioNode(
            this ContainerNode rootNode, 
            string minigameNodeId = "minigame",
            string screenNodeId = "minigame_screen",
            bool alignToParent = true)
        {
            return new StateDependsOnAspectRatioNode(rootNode,
                rootNode.FindById<IControlComponentHolder>(minigameNodeId),
                rootNode.FindById<AbstractNode>(screenNodeId),
                alignToParent);
        }

        // The blast map's form: the progress bar node as scaleExternalNodeId.
        public static void AddProgressBarScale(this ContainerNode rootNode, string scaleExternalNodeId) =>
            rootNode.AddProgressBarScale(progressBarNodesId: scaleExternalNodeId);

        public static void AddProgressBarScale(
            this ContainerNode rootNode, 
            float[] scales = null, 
            float[] ratios = null,
            string progressBarNodesId = "scale_pbar")
        {
            // Scales and ratios each fall back to their own two-entry default when null, so
            // supplying only one of them keeps the default for the other.
            var progressBarValueFromScaleBehavior = new ProgressBarValueFromScaleBehavior(
                scales ?? new[] {0f, 1f},
                ratios ?? new[] {1.3333334f, 1.7786666f},
                progressBarNodesId);

            // The behavior is registered through AddDisplayModeChangedBehavior, and what that call
            // returns is passed to the root's AddOwnership.
            rootNode.AddOwnership(rootNode.AddDisplayModeChangedBehavior(progressBarValueFromScaleBehavior));
        }
    }
}
