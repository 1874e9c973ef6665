/*
 * Pairs a component with its preload model and its subcomponents' contexts, forming a tree that
 * mirrors the component tree.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public class ComponentRenderingContext
    {
        public readonly ComponentModel Component;
        public readonly PreloadComponentModel PreloadComponentModel;
        public readonly ComponentRenderingContext[] SubComponentContexts;
        
        public ComponentRenderingContext(ComponentModel component, PreloadComponentModel preloadComponentModel, ComponentRenderingContext[] subComponentContexts)
        {
            Component = component;
            PreloadComponentModel = preloadComponentModel;
            SubComponentContexts = subComponentContexts;
        }
        
        /// <summary>
        /// Returns every descendant except this context: first the direct children, then each
        /// child's descendants in turn. Children [B, C], with B holding D and C holding E, give [B,
        /// C, D, E].
        /// </summary>
        public IReadOnlyList<ComponentRenderingContext> GetAllInnerContexts()
        {
            var list = new List<ComponentRenderingContext>();
            list.AddRange(SubComponentContexts);
            SubComponentContexts.ForEach(c => list.AddRange(c.GetAllInnerContexts()));
            return list;
        }
    }
}
