/*
 * Common shape of the callback classes: each exposes the task its SDK callback completes, which
 * AsyncUtil awaits.
 */
using System.Threading.Tasks;

namespace Facebook.XA.Callbacks
{
	public interface IFacebookCallback<T>
	{
		Task<T> Result { get; }
	}
}
