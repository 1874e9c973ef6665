namespace BB.Features.Inventory
{
	/// <summary>
	/// Picks whether the popup shows the player's own inventory or a friend's.
	/// </summary>
	public enum InventoryMode
	{
		User,
		Friend,

		// Other names of User that the puzzle tab (Owner), the user info tab (CurrentUser) and its
		// view (View: the own profile, with its connect buttons and flag choice) read, and the
		// collection pass widget's name for the player's own inventory (Main).
		Owner = User,
		CurrentUser = User,
		View = User,
		Main = User
	}
}
