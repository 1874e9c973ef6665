/*
 * Pick manager for one item. It counts the picks left and raises async events on a pick, with a
 * bool payload, and when finished.
 */
using Facebook.Common;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using BB.Bingo.Common.MiniGame.Timer;

namespace BB.Bingo.Common.Managers.Picks.OnePick
{
	public interface IOneItemAutoPickManager
	{
		AsyncEvent<bool> PickedAsync { get; }
		AsyncEvent FinishedAsync { get; }
		ItemSelection Item { get; }
		int LeftPicksAmount { get; }

		Task WaitPicksAsync(CancellationToken token);
	}
}
