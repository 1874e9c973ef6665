namespace BB.Features.Chef.Infrastructure.Monitoring
{
	public enum ChefOpeningType
	{
		/// <summary>
		/// InsteadOfMap is zero, the default for an unset opening type.
		/// </summary>
		InsteadOfMap = 0,
		RegularPopup = 1,
		// The legacy HUD (BB.App Hud/) opens the chef in place of the map, the 0 value.
		Default = InsteadOfMap,
		// The Facelift HUD's name: its chef screen also replaces the map panel.
		Hud = InsteadOfMap
	}
}
