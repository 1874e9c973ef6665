/*
 * Featured-system exception tagged with the component type it concerns. Both constructors store
 * that type and pass the message and an optional inner exception to the base.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem
{
    public class ComponentException : FeaturedSystemException
    {
        public readonly ComponentType ComponentType;

        public ComponentException(ComponentType componentType, string message) : base(message)
        {
            ComponentType = componentType;
        }

        public ComponentException(ComponentType componentType, string message, System.Exception inner) : base(message, inner)
        {
            ComponentType = componentType;
        }
    }
}
