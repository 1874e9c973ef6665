/*
 * Computes the next and previous scroll values by adding or subtracting delta; the content size
 * argument is ignored.
 */
namespace BB.UI.ScrollBehavior
{
    public class DefaultCalculationStrategy : ICalculationStrategy
    {
        public float CalculateNext(float current, float delta, int contenSize)
        {
            return current + delta;
        }

        public float CalculatePrevious(float current, float delta)
        {
            return current - delta;
        }
    }
}
