/*
 * Adds and removes powerup icon views and reports how many placeholders it has. It can also block
 * and unblock input events and show or hide a blocking overlay.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Views
{
	internal interface IPvpPowerupsComponent
	{
		int PowerupsPlaceholdersCount { get; }

		void AddPowerupIcon(IPvpPowerupIconView iconView);

		void RemovePowerupIcon(IPvpPowerupIconView iconView);

		void BlockEvents();

		void UnblockEvents();

		void ShowBlockingOverlay();

		void HideBlockingOverlay();
	}
}
