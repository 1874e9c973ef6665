/*
 * Describes how a feature is rendered: its asset, given either as an AssetModel or as an asset
 * string with a type, plus its component models and rendering contexts. Null component and context
 * arrays read back as shared empty arrays rather than null. Lookups by id and both HasComponent
 * checks search nested sub-components depth first. The type-based GetComponent and GetComponents
 * look only at the top level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Utils;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public class RenderingModel
    {
        private ComponentModel[] _components;
        private ComponentRenderingContext[] _componentContexts;

        public static readonly RenderingModel Empty = new RenderingModel();
        public static readonly ComponentModel[] EmptyComponents = Array<ComponentModel>.Empty;
        public static readonly ComponentRenderingContext[] EmptyRenderingContexts = Array<ComponentRenderingContext>.Empty;

        public ulong Id { get; set; }
        public AssetModel AssetModel { get; set; }
        public string Asset { get; set; }
        public FeatureAssetType AssetType { get; set; }
        /// <summary>
        /// Falls back to the Asset string when there is no AssetModel or its Description is null.
        /// </summary>
        public string AssetDescription => AssetModel?.Description ?? Asset;
        public ComponentModel[] Components
        {
            get => _components ?? EmptyComponents;
            set => _components = value;
        }

        public ComponentRenderingContext[] ComponentContexts
        {
            get => _componentContexts ?? EmptyRenderingContexts;
            set => _componentContexts = value;
        }

        public IReadOnlyList<ComponentRenderingContext> GetAllComponentContexts()
        {
            var contexts = new List<ComponentRenderingContext>();

            contexts.AddRange(ComponentContexts);
            // Top-level contexts come first in the list, followed by each context's inner contexts
            // in the same order.
            ComponentContexts.ForEach(c => { contexts.AddRange(c.GetAllInnerContexts()); });

            return contexts;
        }
        public TComponent GetComponent<TComponent>(ComponentType componentType) where TComponent : ComponentModel
        {
            // Returns null both when no top-level component has the type and when the first match
            // is not a TComponent; later matches are not tried.
            return Components.FirstOrDefault(x => x.Type == componentType) as TComponent;
        }

        public IEnumerable<TComponent> GetComponents<TComponent>(ComponentType componentType) where TComponent : ComponentModel
        {
            // Cast throws InvalidCastException during enumeration if a matching component is not a
            // TComponent. Evaluation is deferred until the result is enumerated.
            return Components.Where(c => c.Type == componentType).Cast<TComponent>();
        }

        public TComponent GetComponent<TComponent>(ulong componentId) where TComponent : ComponentModel
        {
            return GetComponentInternal(model => model.ComponentId == componentId, Components) as TComponent;
        }

        public bool HasComponent(ulong componentId)
        {
            return GetComponentInternal(model => model.ComponentId == componentId, Components) != null;
        }

        public bool HasComponent(ComponentType componentType)
        {
            return GetComponentInternal(model => model.Type == componentType, Components) != null;
        }

        /// <summary>
        /// A matching component is returned before its sub-components are checked, so a parent and
        /// a child of the same type yield the parent.
        /// </summary>
        private static ComponentModel GetComponentInternal(Func<ComponentModel, bool> predicate, ComponentModel[] components)
        {
            foreach (var component in components)
            {
                if (predicate(component))
                {
                    return component;
                }

                if (component.SubComponents != null)
                {
                    var found = GetComponentInternal(predicate, component.SubComponents);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }
    }
}
