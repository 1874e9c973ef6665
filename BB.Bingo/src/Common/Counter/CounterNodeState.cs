/*
 * States a counter node can move to: hidden, changing or shown.
 */
namespace BB.Bingo.Common.Counter
{
	public enum CounterNodeState
	{
		Hide,
		Change,
		Show
	}
}
