namespace BB.Features.Inventory
{
	/// <summary>
	/// Picks whether the popup shows the player's own inventory or a friend's.
	/// </summary>
	public enum InventoryMode
	{
		User,
		Friend,
		// The collection pass widget's name for the player's own inventory.
		Main = User
	}
}
