/*
 * Pick manager for one item that counts the picks left. Unlike the auto-pick version, its pick
 * event carries no payload.
 */
using Facebook.Common;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.Common.Managers.Picks.OnePick
{
	public interface IOneItemPickManager
	{
		AsyncEvent PickedAsync { get; }
		AsyncEvent FinishedAsync { get; }
		ItemSelection Item { get; }
		int LeftPicksAmount { get; }
		
		Task WaitPicksAsync(CancellationToken token);
	}
}
