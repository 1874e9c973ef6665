/*
 * Chef popup pages numbered 1 to 8, with 0 as Undefined.
 */
namespace BB.Features.Chef.Popup.Common
{
	public enum ChefPage
	{
		Undefined = 0,

		Main = 1,
		Kitchen = 2,
		Pantry = 3,
		Rules = 4,
		GoldenPantry = 5,
		Leaderboard = 6,
		TiersMap = 7,
		Garden = 8,
		/// <summary>
		/// Unknown is another name for Undefined, value 0.
		/// </summary>
		Unknown = Undefined
	}
}
