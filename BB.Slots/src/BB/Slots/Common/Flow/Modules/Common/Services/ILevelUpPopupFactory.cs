/*
 * Shows the level up popup as an awaitable task.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.Common.Services
{
	public interface ILevelUpPopupFactory
	{
		Task ShowLevelUpPopupAsync();
	}
}
