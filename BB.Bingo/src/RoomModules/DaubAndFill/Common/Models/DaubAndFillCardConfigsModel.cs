/*
 * Payload of the card config message: the required mini-game item count plus a config for each
 * card.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillCardConfigsModel
	{
		public int requiredMiniGameItemsCount;
		public DaubAndFillCardConfigModel[] cardConfigs;
	}
}
