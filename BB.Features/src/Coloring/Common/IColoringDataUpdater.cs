/*
 * Write side of the coloring context: sets the balance alone, or all four values at once.
 */
namespace BB.Features.Coloring.Common;

public interface IColoringDataUpdater
{
	void UpdateColoringItemBalance(int value);

	void SetupContext(int coloringId, int themeId, int balance, int progress);
}
