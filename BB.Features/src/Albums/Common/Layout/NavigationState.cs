/*
 * Describes a navigation target: a page, plus a set id for set pages.
 */
namespace BB.Features.Albums.Common.Layout
{
	public class NavigationState
	{
		public static readonly NavigationState Main = new NavigationState(AlbumPage.Main);
		public static readonly NavigationState Rules = new NavigationState(AlbumPage.Rules);
		public static readonly NavigationState Crafting = new NavigationState(AlbumPage.Crafting);
		public static readonly NavigationState CraftingRules = new NavigationState(AlbumPage.CraftingRules);

		public readonly AlbumPage Page;
		/// <summary>
		/// Zero unless built through CreateSet.
		/// </summary>
		public readonly int Id;

		private NavigationState(AlbumPage page, int id = 0)
		{
			Page = page;
			Id = id;
		}

		public static NavigationState CreateSet(int id)
		{
			return new NavigationState(AlbumPage.Set, id);
		}

		/// <summary>
		/// Returns a new instance on every call, so its result is a different object from the
		/// static field for the same page.
		/// </summary>
		public static NavigationState CreatePage(AlbumPage page)
		{
			return new NavigationState(page);
		}
	}
}
