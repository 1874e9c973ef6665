/*
 * Base node of the component tree. The type is fixed at construction, while the name, ids, action,
 * sub components and visibility override are public fields that the factories fill in afterwards.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Utils;
using Core.Utils;
using System;
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ComponentModel
    {
        public readonly ComponentType Type;
        public string Name;
        public ulong ComponentId;
        public ulong FeatureId;
        public ActionModel Action;
        public ComponentModel[] SubComponents;

        /// <summary>
        /// True for any state other than Undefined, which is the initial value.
        /// </summary>
        public bool VisibilityOverridden => OverriddenVisibilityState != OverriddenVisibilityState.Undefined;
        public OverriddenVisibilityState OverriddenVisibilityState = OverriddenVisibilityState.Undefined;

        public ComponentModel(ComponentType type)
        {
            Type = type;
        }

        /// <summary>
        /// Direct children come first, then each child's descendants in order; for example,
        /// children A (with child B) and C give A, C, B. The node itself is excluded, and a null
        /// SubComponents gives the shared empty list.
        /// </summary>
        public IReadOnlyList<ComponentModel> GetAllInnerComponents()
        {
            if (SubComponents == null)
            {
                return Array<ComponentModel>.Empty;
            }

            var result = new List<ComponentModel>();
            result.AddRange(SubComponents);

            SubComponents.ForEach(c => result.AddRange(c.GetAllInnerComponents()));
            return result;
        }

        public override string ToString()
        {
            return $"{nameof(Type)}: {Type}, {nameof(Name)}: {Name}, {nameof(ComponentId)}: {ComponentId}";
        }
    }
}
