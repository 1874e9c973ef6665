/*
 * Outcome of a feature controller. Closed is true after Close, and false after Continue, Inject or
 * an interrupt.
 */
namespace BB.Features.FeaturedSystem.Controller
{
    public class FeatureControllerResult
    {
        public readonly bool Closed;

        public FeatureControllerResult(bool closed)
        {
            Closed = closed;
        }
    }
}
