/*
 * Shows the bonus start popup from its parameters, and the end popup with the total win and a
 * sharing flag.
 */
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Services
{
	public interface IBonusPopupsFactory
	{
		Task ShowBonusStartPopupAsync(BonusStartPopupParams parameter);
		Task ShowBonusEndPopupAsync(long totalWin, bool isSharingAvailable);
	}
}
