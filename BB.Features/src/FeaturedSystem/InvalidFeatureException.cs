/*
 * Featured-system exception for an invalid feature, with a message and an optional inner
 * exception.
 */
namespace BB.Features.FeaturedSystem
{
    using System;

    public class InvalidFeatureException : FeaturedSystemException
    {
        public InvalidFeatureException(string message)
            : base(message)
        {
        }

        public InvalidFeatureException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
