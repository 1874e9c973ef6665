/*
 * Keeps one scene node in step with keyed text and state updates from an
 * ISlotDynamicNodeEventProducer, matching on the node's Id. The constructor subscribes according
 * to the node's type and at once replays any value already stored for that Id, so a node built
 * after an update still shows it. Dispose releases the node and both subscriptions.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Utils.Graphics;

namespace BB.Slots.Common.Views.Wrappers
{
    internal class DynamicNodeUpdateComponent : IDisposable
    {
        private readonly AbstractTextRendererNode _textNode;
        private readonly ControlNode _controlNode;
        private readonly ISlotDynamicNodeEventProducer _eventProducer;

        public DynamicNodeUpdateComponent(AbstractNode node, ISlotDynamicNodeEventProducer eventProducer)
        {
            _eventProducer = eventProducer;
            if (node is ControlNode controlNode)
            {
                _controlNode = controlNode;
                _eventProducer.StateUpdated += StateUpdated;
                if (_eventProducer.TryGetLastUpdateState(_controlNode.Id, out var lastUpdatedState))
                {
                    StateUpdated(_controlNode.Id, lastUpdatedState);
                }
            }

            // Both type checks run, so a node that is both a control and a text renderer gets both
            // feeds. A node that is neither subscribes to nothing.
            if (node is AbstractTextRendererNode textNode)
            {
                _textNode = textNode;
                _eventProducer.TextUpdated += TextUpdated;
                if (_eventProducer.TryGetLastUpdateText(_textNode.Id, out var lastUpdatedText))
                {
                    TextUpdated(_textNode.Id, lastUpdatedText);
                }
            }
        }

        private void TextUpdated(string key, string value)
        {
            // The producer raises every key to every subscriber, so each handler filters by its
            // own node's Id.
            if (_textNode.Id == key)
            {
                _textNode.ChangeText(value);
            }
        }

        private void StateUpdated(string key, string state)
        {
            if (_controlNode.Id == key)
            {
                _controlNode.ToStateSafe(state);
            }
        }

        public void Dispose()
        {
            _controlNode?.Dispose();
            _textNode?.Dispose();
            // Removing a handler that was never added has no effect on a C# event, so both
            // removals work whatever the node type.
            _eventProducer.StateUpdated -= StateUpdated;
            _eventProducer.TextUpdated -= TextUpdated;
        }
    }
}
