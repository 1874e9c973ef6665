/*
 * A container that screens events against a list of excluding nodes before its delegate target
 * handles them. An excluding node counts only while it is not hidden and has a parent. An event
 * already accepted, or located inside any of those nodes, is left alone. Other TouchEvents are
 * accepted with this node passed in, and other UpEvents are accepted and reported as handled by
 * returning true.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes {
    public class UpEventDelegateContainerNode : DelegateContainerNode {
        /// <summary>
        /// Starts with the node given to the constructor; later additions and removals change which
        /// areas are excluded, and the list is cleared on disposal.
        /// </summary>
        private readonly List<AbstractNode> _excludingNodes;

        public UpEventDelegateContainerNode(Game game, AbstractNode excludingNode, Action targetAction, int capacity = 0) : base(game, targetAction, capacity) {
            _excludingNodes = new List<AbstractNode>(1)
                              {
                                  excludingNode
                              };
        }

        public void AddExcludingNode(AbstractNode node) {
            _excludingNodes.Add(node);
        }

        public void RemoveExcludingNode(AbstractNode node) {
            _excludingNodes.Remove(node);
        }

        protected override bool HandleTargetEvent(Event e) {
            // Rebuilt on each call, so hidden or detached nodes are skipped as they stand at the
            // moment of the event.
            var activatedExcludingNodes = new List<AbstractNode>();
            foreach (var excludingNode in _excludingNodes) {
                if (excludingNode.Hidden) {
                    continue;
                }
                
                if (excludingNode.HasParent()) {
                    activatedExcludingNodes.Add(excludingNode);
                }
            }

            // An event that something else already accepted is never claimed here.
            if (e.IsAccepted) {
                return false;
            }

            switch (e) {
                // A TouchEvent outside every active excluding node is accepted with this node
                // passed in, yet false is still returned.
                case TouchEvent touchEvent:
                    if (!NeedAccept(activatedExcludingNodes, touchEvent)) {
                        e.Accept(this);
                    }
                    return false;
                case UpEvent upEvent:
                    if (!NeedAccept(activatedExcludingNodes, upEvent)) {
                        e.Accept();
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                _excludingNodes.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns true when the location lies inside any listed node's bounding rect. With an
        /// empty list it returns false, so the event gets claimed.
        /// </summary>
        private static bool NeedAccept(List<AbstractNode> nodes, AbstractTouchEvent touchEvent) {
            var allOutside = false;
            foreach (var container in nodes) {
                allOutside |= container.IsInPoint(touchEvent.Touch.Location, container.BoundingRect);
            }
            return allOutside;
        }
    }
}
