/*
 * Lets code check whether an object has already been disposed.
 */
namespace BB.MemoryTracking
{
	public interface IDisposed
	{
		bool IsDisposed { get; }
	}
}
