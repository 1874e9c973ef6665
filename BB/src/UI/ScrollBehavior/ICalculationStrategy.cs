/*
 * Computes the next or previous scroll offset; only the next calculation takes the content size.
 */
namespace BB.UI.ScrollBehavior
{
    public interface ICalculationStrategy
    {
        float CalculateNext(float current, float delta, int contentSize);
        float CalculatePrevious(float current, float delta);
    }
}
