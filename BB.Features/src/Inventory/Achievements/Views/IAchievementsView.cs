/*
 * Declares a clickable achievements table with a coming-soon state it can show or hide.
 */
using BB.Assets;
using BB.Features.Infra;
using ContentSystem.Scenes;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;

namespace BB.Features.Inventory.Achievements.Views
{
	public interface IAchievementsView : ITableView, IContentView, IDisposableOwner, IDisposable
	{
		public event Action<Index> Clicked;

		public void ShowCoomingSoon();
		public void HideCoomingSoon();
	}
}
