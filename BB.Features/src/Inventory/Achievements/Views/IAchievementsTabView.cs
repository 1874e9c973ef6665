using BB.Assets;
using BB.Features.Inventory.Achievements.Models;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Inventory.Achievements.Views
{
	/// <summary>
	/// Tab view with one click event per achievement category.
	/// </summary>
	public interface IAchievementsTabView : IContentView, IDisposableOwner, IDisposable
	{
		public event Action BingoClicked;
		public event Action SlotsClicked;
		public event Action GameplayClicked;
		public event Action SpecialtyClicked;

		public ContainerNode TabPlaceholder { get; }
		/// <summary>
		/// Write-only; sets which category the tab shows.
		/// </summary>
		public AchievementCategory AchievementCategory { set; }

		/// <summary>
		/// The claim button's visibility and the achievements counter, which the tab controller
		/// resets on every start.
		/// </summary>
		public bool ClaimButtonVisible { set; }
		public int AchievementsCountValue { set; }
	}
}
