/*
 * Holds the skin name configured for the quests screen panel.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	public class QuestsScreenViewConfigModel
	{
		public readonly string PanelSkin;

		public QuestsScreenViewConfigModel(string panelSkin)
		{
			PanelSkin = panelSkin;
		}
	}
}
