/*
 * Scope names for composing the chef popup: the Root scope, one per page, and the tiers table and
 * ingredient collection scopes. Every name after Root begins with Root's value, "Chef". These are
 * const strings, so their values are fixed at compile time.
 */
namespace BB.Features.Chef.Popup.Composition
{
	static internal class ChefScopes
	{
		public const string Root = "Chef";
		public const string MainPage = "ChefMainPage";
		public const string PantryPage = "ChefPantryPage";
		public const string GoldenPantryPage = "ChefGoldenPantryPage";
		public const string RulesPage = "ChefRulesPage";
		public const string LeaderBoardPage = "ChefLeaderBoardPage";
		public const string TiersMapPage = "ChefTiersMapPage";
		public const string GardenPage = "ChefGardenPage";
		public const string TiersTable = "ChefTiersTable";
		public const string CollectIngredients = "ChefCollectIngredients";
	}
}
