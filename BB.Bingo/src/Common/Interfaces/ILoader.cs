/*
 * Single-method contract for loading asynchronously with a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Interfaces
{
	public interface ILoader
	{
		Task LoadAsync(CancellationToken token);
	}
}
