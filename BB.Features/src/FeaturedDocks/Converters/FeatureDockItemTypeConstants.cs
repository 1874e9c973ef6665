/*
 * Holds camelCase string keys for twelve featured dock item types; each key except SaveUp shares
 * its name with an ItemType member, and since these are const, changing one also means rebuilding
 * any assembly that uses it.
 */
namespace BB.Features.FeaturedDocks.Converters
{
	public static class FeatureDockItemTypeConstants
	{
		public const string Pvp = "pvp";
		public const string PlayerTournament = "playerTournament";
		public const string Chef = "chef";
		public const string MetaChallenge = "metaChallenge";
		public const string SaveUp = "saveUp";

		public const string Blast = "blast";
		public const string Dice = "dice";
		public const string Coloring = "coloring";
		public const string Craft = "craft";
		public const string HiddenObjects = "hiddenObjects";
		public const string PickPack = "pickPack";
		public const string PickCrab = "pickCrab";
	}
}
