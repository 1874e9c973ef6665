/*
 * Component exception subtype for load failures. It passes the component type, the message and an
 * optional inner exception to the base.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem
{
    public class ComponentLoadException : ComponentException
    {
        public ComponentLoadException(ComponentType componentType, string message) : base(componentType, message) { }

        public ComponentLoadException(ComponentType componentType, string message, System.Exception inner) : base(componentType, message, inner) { }
    }
}
