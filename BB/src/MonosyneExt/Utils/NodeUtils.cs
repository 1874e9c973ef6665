/*
 * Scene-node extension helpers and a display-mode behavior. GetFramePulse finds or creates a
 * ControlNode that supplies frame pulses for a scene root. The text and lookup helpers format an
 * id and search a node's subtree by type and exact id. ProgressBarValueFromScaleBehavior stores
 * the progress bars found under a target and sets their value from the display size.
 */
using System;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;
using System.Linq;
using BB.Utils;
using Monosyne.Graphics;
using Monosyne.Items;
using Monosyne.Platform;
using Monosyne.Utils;

namespace BB.MonosyneExt.Utils
{
    public static class NodeUtils
    {
        private const string FramePulseNodeName = "FramePulseSource";

        public static IFramePulse GetFramePulse(this ContainerNode sceneRoot)
        {
            // A root that is itself a ControlNode supplies its own pulse. Otherwise a direct child
            // named FramePulseSource is reused, or is created and added on the first call, so
            // later calls share one pulse.
            var pulseSource = sceneRoot as ControlNode;
            if (pulseSource == null)
            {
                // A child with that id that is not a ControlNode yields null here, and a new node
                // is added beside it.
                pulseSource = sceneRoot.Children.FirstOrDefault(node => node.Id == FramePulseNodeName) as ControlNode;
                if (pulseSource == null)
                {
                    pulseSource = new ControlNode(sceneRoot.Game)
                    {
                        Id = FramePulseNodeName
                    };
                    sceneRoot.AddChild(pulseSource);
                }
            }
            return pulseSource.FramePulse;
        }

        public static void ChangeText(this AbstractNode node, string text, string id = null)
        {
            // A null id changes every text renderer found under the node; otherwise only those
            // whose id equals it change.
            var textDrawers = id == null
                                  ? node.FindByType<AbstractTextRendererNode>()
                                  : node.FindByTypeAndId<AbstractTextRendererNode>(id);

            foreach (var drawer in textDrawers)
                drawer.SetText(text);
        }

        public static T FindById<T>(this AbstractNode node, string format, params object[] args) where T : class
        {
            return node.FindById<T>(string.Format(format, args));
        }

        public static T[] FindByTypeAndId<T>(this AbstractNode node, string format, params object[] args)
            where T : AbstractNode
        {
            var id = string.Format(format, args);
            // Ids match by ordinal comparison, and nodes without an id never match.
            return node.FindByType<T>().Where(n => n.Id != null && n.Id.Equals(id, StringComparison.Ordinal))
                .ToArray();
        }

        public static T[] FindByTypeAndId<T>(this IEnumerable<AbstractNode> nodes, string format, params object[] args)
            where T : AbstractNode
        {
            var id = string.Format(format, args);
            return nodes.SelectMany(n => n.FindByTypeAndId<T>(id)).ToArray();
        }
    }

    public class ProgressBarValueFromScaleBehavior : IDisplayModeChangedBehavior
    {
        private const string DefaultProgressBarNodesId = "scale_pbar";

        private readonly Assets.Nodes.Scaler _scaler;

        private readonly string _progressBarNodesId;

        private IReadOnlyList<ProgressBarNode> _nodes;

        public ProgressBarValueFromScaleBehavior(float[] scales, float[] ratios,
                                                 string progressBarNodesId = DefaultProgressBarNodesId)
        {
            _scaler = new Assets.Nodes.Scaler(scales, ratios);
            _progressBarNodesId = progressBarNodesId;
        }

        public void SetTarget(AbstractNode node)
        {
            // Must run before HandleDisplayModeChanged, which writes to the nodes found here.
            _nodes = node.FindAllById<ProgressBarNode>(_progressBarNodesId);
        }

        public void HandleDisplayModeChanged(DisplayMode displayMode)
        {
            // The value is the complement of the computed scale: a scale of 0.25 sets every bar to
            // 0.75.
            var t = 1.0f - _scaler.CalculateScale(displayMode.Width, displayMode.Height);
            _nodes.ForEach(n => n.Numeric.Value = t);
        }
    }
}
