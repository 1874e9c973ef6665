/*
 * Compares style UI models by value by walking the tree they form. A model holds a style config, a
 * config holds a list of nodes, each node holds options, and container options hold a child style
 * config. Because of that last link, the nested comparers recurse back into the top-level config
 * comparer. At every level the same reference counts as equal, and null or a different runtime
 * type counts as unequal. Hash codes combine the same fields that equality compares. The nested
 * comparers are static and shared by every instance.
 */
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.StyleApplying.Common.Models;
using BB.Features.StyleUi.StyleApplying.Modules.Container;
using BB.Features.StyleUi.StyleApplying.Modules.Control;
using BB.Features.StyleUi.StyleApplying.Modules.Text;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Infrastructure
{
    internal sealed class ChefStyleUiModelEqualityComparer : IEqualityComparer<StyleUiModel>
    {
        #region Comparers

        /// <summary>
        /// Kept as statics of the outer class so the nested option comparer can reach them;
        /// container options use this one to recurse into child configs.
        /// </summary>
        private static readonly IEqualityComparer<StyleConfigsModel> StyleConfigsComparer = new StyleConfigsEqualityComparer();
        /// <summary>
        /// Used only for text options: this comparer checks font name arrays, and the dictionary
        /// comparer below checks layer colors.
        /// </summary>
        private static readonly ArrayEqualityComparer<string> ArrayEqualityComparer = new ArrayEqualityComparer<string>(null);
        private static readonly DictionaryEqualityComparer<int, int> DictionaryEqualityComparer = new DictionaryEqualityComparer<int, int>(null);

        #region StyleConfigsEqualityComparer

        private sealed class StyleConfigsEqualityComparer : IEqualityComparer<StyleConfigsModel>
        {
            private static readonly IEqualityComparer<StyleNodeConfigModel> StyleNodeComparer = new StyleNodeEqualityComparer();

            public bool Equals(StyleConfigsModel x, StyleConfigsModel y)
            {
                if (ReferenceEquals(x, y))
                    return true;
                if (x == null || y == null || x.GetType() != y.GetType())
                    return false;

                // Nodes match when both lists are null, or when both are non-null and equal item
                // by item in order. A null list never equals an empty one, and [a, b] does not
                // equal [b, a].
                var nodesEquals = x.Nodes == null && y.Nodes == null ||
                                  x.Nodes != null &&
                                  y.Nodes != null &&
                                  x.Nodes.SequenceEqual(y.Nodes, StyleNodeComparer);

                return x.ResourcePath == y.ResourcePath &&
                       nodesEquals;
            }

            /// <summary>
            /// Mixes the path hash with an order-sensitive fold of the node hashes, multiplying by
            /// 397 at each step so reordered nodes usually hash differently. The unchecked block
            /// lets the multiplication wrap instead of throwing.
            /// </summary>
            public int GetHashCode(StyleConfigsModel obj)
            {
                unchecked
                {
                    var hashCode = obj.ResourcePath != null ? obj.ResourcePath.GetHashCode() : 0;
                    // An empty node list folds to 0, the same as a null list. This keeps the hash
                    // consistent with equality, because values that are not equal may share a
                    // hash.
                    hashCode = (hashCode * 397) ^ (obj.Nodes != null
                                   ? obj.Nodes.Aggregate(0, (current, node) => (current * 397) ^ StyleNodeComparer.GetHashCode(node))
                                   : 0);
                    return hashCode;
                }
            }
        }

        #endregion

        #region StyleNodeEqualityComparer

        private sealed class StyleNodeEqualityComparer : IEqualityComparer<StyleNodeConfigModel>
        {
            private static readonly IEqualityComparer<StyleNodeOptionsModelBase> OptionsComparer = new OptionsEqualityComparer();

            public bool Equals(StyleNodeConfigModel x, StyleNodeConfigModel y)
            {
                if (ReferenceEquals(x, y))
                    return true;
                // Checking the runtime type stops a derived node from matching a base node that
                // has the same field values.
                if (x == null || y == null || x.GetType() != y.GetType())
                    return false;

                return x.NodeId == y.NodeId &&
                       x.NodeType == y.NodeType &&
                       OptionsComparer.Equals(x.Options, y.Options);
            }

            public int GetHashCode(StyleNodeConfigModel obj)
            {
                unchecked
                {
                    var hashCode = obj.NodeId != null ? obj.NodeId.GetHashCode() : 0;
                    hashCode = (hashCode * 397) ^ (int) obj.NodeType;
                    hashCode = (hashCode * 397) ^ (obj.Options != null ? OptionsComparer.GetHashCode(obj.Options) : 0);
                    return hashCode;
                }
            }

            #region OptionsEqualityComparer

            /// <summary>
            /// Dispatches on the concrete options subtype and compares only the fields that subtype
            /// defines.
            /// </summary>
            private sealed class OptionsEqualityComparer : IEqualityComparer<StyleNodeOptionsModelBase>
            {

                public bool Equals(StyleNodeOptionsModelBase x, StyleNodeOptionsModelBase y)
                {
                    if (ReferenceEquals(x, y))
                        return true;
                    if (x == null || y == null || x.GetType() != y.GetType())
                        return false;

                    // The type check above guarantees that y has the same runtime type as x, so
                    // each when clause only provides the typed variable that the private overloads
                    // need.
                    switch (x)
                    {
                        case StyleTextNodeOptionsModel textX when y is StyleTextNodeOptionsModel textY:
                            // Overload resolution picks the more specific private static Equals
                            // for these typed arguments, not the interface method or
                            // object.Equals.
                            return Equals(textX, textY);
                        case StyleContainerNodeOptionsModel containerX when y is StyleContainerNodeOptionsModel containerY:
                            return Equals(containerX, containerY);
                        case StyleControlNodeOptionsModel controlX when y is StyleControlNodeOptionsModel controlY:
                            return Equals(controlX, controlY);
                    }

                    // Options of any other subtype are equal only when they are the same
                    // reference, which the first check already handles.
                    return false;
                }

                private static bool Equals(StyleTextNodeOptionsModel x, StyleTextNodeOptionsModel y)
                {
                    return x.Text == y.Text &&
                           x.Format == y.Format &&
                           x.Color == y.Color &&
                           x.OutlineColor == y.OutlineColor &&
                           ArrayEqualityComparer.Equals(x.FontNames, y.FontNames) &&
                           DictionaryEqualityComparer.Equals(x.LayerColors, y.LayerColors);
                }

                private static bool Equals(StyleContainerNodeOptionsModel x, StyleContainerNodeOptionsModel y)
                {
                    // Container options are equal when their child configs are equal, compared to
                    // any depth through the top-level config comparer.
                    return StyleConfigsComparer.Equals(x.ChildStyleConfig, y.ChildStyleConfig);
                }

                private static bool Equals(StyleControlNodeOptionsModel x, StyleControlNodeOptionsModel y)
                {
                    return x.State == y.State;
                }

                public int GetHashCode(StyleNodeOptionsModelBase obj)
                {
                    switch (obj)
                    {
                        case StyleTextNodeOptionsModel text:
                            return GetHashCode(text);
                        case StyleContainerNodeOptionsModel container:
                            return GetHashCode(container);
                        case StyleControlNodeOptionsModel control:
                            return GetHashCode(control);
                        default:
                            // Unknown subtypes use the object's own hash, which matches Equals
                            // treating them as equal only by reference.
                            return obj.GetHashCode();
                    }
                }

                private static int GetHashCode(StyleTextNodeOptionsModel obj)
                {
                    unchecked
                    {
                        var hashCode = obj.Text != null ? obj.Text.GetHashCode() : 0;
                        hashCode = (hashCode * 397) ^ (obj.Format != null ? obj.Format.GetHashCode() : 0);
                        hashCode = (hashCode * 397) ^ obj.Color.GetHashCode();
                        hashCode = (hashCode * 397) ^ obj.OutlineColor.GetHashCode();
                        hashCode = (hashCode * 397) ^ (obj.FontNames != null ? ArrayEqualityComparer.GetHashCode(obj.FontNames) : 0);
                        hashCode = (hashCode * 397) ^ (obj.LayerColors != null ? DictionaryEqualityComparer.GetHashCode(obj.LayerColors) : 0);
                        return hashCode;
                    }
                }

                private static int GetHashCode(StyleContainerNodeOptionsModel obj)
                {
                    // A missing child config hashes to 0, so two containers with no child hash
                    // alike.
                    if (obj.ChildStyleConfig == null)
                        return 0;

                    return StyleConfigsComparer.GetHashCode(obj.ChildStyleConfig);
                }

                private static int GetHashCode(StyleControlNodeOptionsModel obj)
                {
                    // A null state hashes to 0, matching Equals, which treats two null states as
                    // equal through ==.
                    if (obj.State == null)
                        return 0;

                    return obj.State.GetHashCode();
                }
            }

            #endregion
        }

        #endregion

        #endregion

        /// <summary>
        /// Top-level equality compares the protocol version, the construction status and the whole
        /// style config tree.
        /// </summary>
        public bool Equals(StyleUiModel x, StyleUiModel y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null || x.GetType() != y.GetType())
                return false;

            return x.ProtocolVersion == y.ProtocolVersion &&
                   x.ConfigConstructionStatus == y.ConfigConstructionStatus &&
                   StyleConfigsComparer.Equals(x.StyleConfig, y.StyleConfig);
        }

        public int GetHashCode(StyleUiModel obj)
        {
            unchecked
            {
                // Starts from the protocol version itself, then folds in the status and the config
                // hash. For example, version 2, status 1 and a null config give (2*397)^1 = 795,
                // then 795*397 ^ 0 = 315615.
                var hashCode = obj.ProtocolVersion;
                hashCode = (hashCode * 397) ^ (int) obj.ConfigConstructionStatus;
                hashCode = (hashCode * 397) ^ (obj.StyleConfig != null ? StyleConfigsComparer.GetHashCode(obj.StyleConfig) : 0);
                return hashCode;
            }
        }
    }
}
