/*
 * Caught by FeatureControllerProvider, which logs a warning and returns an empty result.
 */
using Core;

namespace BB.Features.FeaturedSystem
{
    public class ControllerFactoryException : AppException
    {
        public ControllerFactoryException(string message) : base(message) { }
    }
}
