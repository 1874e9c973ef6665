/*
 * Pushes jackpot tooltip texts from IJackpotsV2TooltipTextService into tooltip nodes. Wrap
 * collects each container's "clickable_tooltip" node. Every later TextUpdated writes each
 * key/value pair into every collected node, and texts raised before Wrap are not replayed.
 */
using System;
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Services;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Wrappers
{
    internal class JackpotsV2TooltipTextWrapperNode : ISlotSceneNodesWrapper, IDisposable
    {
        private readonly IJackpotsV2TooltipTextService _textService;
        private readonly List<ContainerNode> nodes = new List<ContainerNode>();

        public JackpotsV2TooltipTextWrapperNode(IJackpotsV2TooltipTextService textService)
        {
            _textService = textService;
            // The handler is subscribed from construction, so Dispose must run to detach it from
            // the service.
            _textService.TextUpdated += OnTextUpdated;
        }

        public void Wrap(ContainerNode scene)
        {
            var clickableTooltipsContainerNodes = scene.FindAllById<ContainerNode>("clickable_tooltip_container");
            foreach (var tooltipContainerNode in clickableTooltipsContainerNodes)
            {
                nodes.Add(tooltipContainerNode.FindById<ContainerNode>("clickable_tooltip"));
            }
        }


        public void Dispose()
        {
            _textService.TextUpdated -= OnTextUpdated;
        }

        private void OnTextUpdated(Dictionary<string, string> texts)
        {
            foreach (var node in nodes)
            {
                foreach (var pair in texts)
                {
                    // The work is nodes times pairs: 3 collected nodes and 2 texts make 6
                    // ChangeText calls.
                    node.ChangeText(pair.Value, pair.Key);
                }
            }
        }
    }
}
