/*
 * Rounds page offsets to multiples of a fixed page size. CalculateNext moves forward by delta plus
 * a deviation, rounds down to a page boundary and caps at the last full page. CalculatePrevious
 * moves back, rounds up and floors at zero.
 */
namespace BB.UI.ScrollBehavior
{
	public class SnappedCalculationStrategy : ICalculationStrategy
	{
		private readonly int _pageSize;
		private readonly float _deviationValue;

		public SnappedCalculationStrategy(int pageSize, float calculationDeviationPercent = default(float))
		{
			_pageSize = pageSize;
			_deviationValue = calculationDeviationPercent * _pageSize;
		}
		
		public float CalculateNext(float current, float delta, int contentSize)
		{
			// E.g. page 100, deviation 0.1 (10), current 0 and delta 95 give 105, rounded down to
			// 100.
			float value = current + _deviationValue + delta;
			value = GetClosestPagePositionBefore(value);
			value = System.Math.Min(value, contentSize - _pageSize);

			return value;
		}

		public float CalculatePrevious(float current, float delta)
		{
			float value = current - _deviationValue - delta;
			value = GetClosestPagePositionAfter(value);
			value = System.Math.Max(0f, value);

			return value;
		}

		private float GetClosestPagePositionBefore(float value)
		{
			float pageNumber = value / _pageSize;
			return (float)(System.Math.Floor(pageNumber) * _pageSize);
		}

		private float GetClosestPagePositionAfter(float value)
		{
			float pageNumber = value / _pageSize;
			return (float)(System.Math.Ceiling(pageNumber) * _pageSize);
		}
	}
}
