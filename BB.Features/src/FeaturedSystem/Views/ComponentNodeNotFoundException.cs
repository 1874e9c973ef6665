/*
 * FeaturedSystemException subtype with two constructors, message and message-plus-inner, that only
 * forward to the base.
 */
using System;

namespace BB.Features.FeaturedSystem.Views
{
    public class ComponentNodeNotFoundException : FeaturedSystemException
    {
        public ComponentNodeNotFoundException(string message) : base(message)
        {
        }

        public ComponentNodeNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
