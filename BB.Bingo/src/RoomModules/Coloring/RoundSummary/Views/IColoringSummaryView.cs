/*
 * Extends the round summary partial view. It adds a progress maximum, a counter text node and an
 * item placeholder, plus factories for the increase, counter, flying-counter and progress actions.
 * It also adds a direct progress setter, an Init call that takes totals, progress, balance and
 * item models, and an awaitable show for a given item count.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Views
{
	internal interface IColoringSummaryView : IRoundSummaryPartialView
	{
		int ProgressMaxValue { get; }

		AbstractTextRendererNode CounterTextNode { get; }

		ContainerNode ItemPlaceholder { get; }

		AbstractAction GetIncreaseAction(int value, int increasingTime);

		AbstractAction GetAnimCounterAction();

		AbstractAction GetFlyingCounterAction(int value);

		AbstractAction GetAnimProgressAction();

		void SetProgress(int value);
		void Init(int totalItems, int progress, int balance, ColoringItemModel[] items);

		Task ShowAsync(int itemCount);
	}
}
