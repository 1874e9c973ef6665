/*
 * Component error for an invalid component, carrying the component type with a message and
 * optionally an inner exception through ComponentException.
 */
namespace BB.Features.FeaturedSystem
{
    using System;
    using BB.Features.FeaturedSystem.Components.Model;

    public class InvalidComponentException : ComponentException
    {
        public InvalidComponentException(ComponentType componentType, string message)
            : base(componentType, message)
        {
        }

        public InvalidComponentException(ComponentType componentType, string message, Exception inner)
            : base(componentType, message, inner)
        {
        }
    }
}
