/*
 * Stores a timestamp as a long with a public get and set.
 */
namespace BB.Ixtalor
{
	public interface ITimestampHolder
	{
		long Timestamp { get; set; }
	}
}
