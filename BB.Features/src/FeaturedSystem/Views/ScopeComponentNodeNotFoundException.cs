/*
 * Exception for a scope component node that cannot be found; both constructors only forward the
 * message and inner exception to the base type.
 */
using System;

namespace BB.Features.FeaturedSystem.Views
{
    public class ScopeComponentNodeNotFoundException : ComponentNodeNotFoundException
    {
        public ScopeComponentNodeNotFoundException(string message) : base(message)
        {
        }
        public ScopeComponentNodeNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
