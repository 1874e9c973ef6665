/*
 * Exception type for featured system failures; the collector catches it to skip a single bad
 * feature.
 */
using System;
using Core;

namespace BB.Features.FeaturedSystem
{
    public class FeaturedSystemException : AppException
    {
        public FeaturedSystemException(string message) : base(message)
        {
        }

        public FeaturedSystemException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
