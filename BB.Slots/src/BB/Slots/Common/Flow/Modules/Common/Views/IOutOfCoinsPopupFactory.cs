/*
 * Shows the out-of-coins, free-spins-forever and out-of-coins explanation popups as tasks.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.Common.Views
{
	public interface IOutOfCoinsPopupFactory
	{
		Task ShowOutOfCoinsPopupAsync();
		Task ShowFreeSpinsForeverPopupAsync();
		Task ShowOutOfCoinsExplanationPopupAsync();
	}
}
