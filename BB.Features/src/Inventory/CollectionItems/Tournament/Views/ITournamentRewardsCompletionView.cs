/*
 * Declares the tournament rewards completion view: it sets a crown level and jewels, and shows a
 * date or a final date, or hides the date.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Tournament;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.CollectionItems.Tournament.Views
{
	public interface ITournamentRewardsCompletionView : IContentView, IDisposableOwner, IDisposable
	{
		public void SetCrown(CrownLevel level);
		public void SetJevels(Jewel[] jewels);
		public void ShowDate(DateTime date);
		public void ShowFinalDate(DateTime date);
		public void HideDate();
	}
}
