/*
 * Builds the side menu's asset paths from one bundle id, chosen once at construction from the VIP
 * UI setting. The same bundle is the only one listed for the checkpoint, while the slots tooltip
 * path stays fixed outside it.
 */
using BB.Features.VipUi;
using BB.Features.Resources.Dynamic;
using PackageAttributes;
using System.Collections.Generic;

namespace BB.App.Panels.Side.Menu
{
	class MenuPanelPathResolver : IMenuPanelPathResolver, ICheckpointAssetsPathProvider
	{
		readonly string _menuPanelBundleId;

		public MenuPanelPathResolver(IVipUiSettings vipUiSettings)
		{
			// An enabled VIP UI yields dynamic/hud/side_vip; otherwise the id is dynamic/hud/side.
			var vipPath = vipUiSettings.IsVipUiEnabled ? "side_vip" : "side";
			_menuPanelBundleId = $"dynamic/hud/{vipPath}";
		}

		public string GetMenuPanelViewPath() => _menuPanelBundleId + "/side_panel#@.object";
		public string GetMenuButtonViewPath() => _menuPanelBundleId + "/menu#@.object";
		public string GetPersonalizedAdsMenuItemTooltipPath() => _menuPanelBundleId + "/ccpa_tooltip.object";
		public string GetSlotsNewLocationTooltipPath() => "dynamic/features/tooltips/slots_move_tooltip/scene#.object";

		public Checkpoints Checkpoint => Checkpoints.CheckpointSmallHD;

		/// <summary>
		/// Only the menu bundle is returned, so the slots tooltip asset is not among these ids.
		/// </summary>
		public IEnumerable<string> GetBundleIds()
		{
			return new[]
			{
				_menuPanelBundleId,
			};
		}

	}
}
