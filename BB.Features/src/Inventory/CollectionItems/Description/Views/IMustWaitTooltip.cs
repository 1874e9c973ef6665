/*
 * Declares a tooltip that can be shown and hidden, whose Time property takes a TimeSpan.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
	public interface IMustWaitTooltip : IContentView, IDisposableOwner, IDisposable
	{
		public TimeSpan Time { set; }

		public void Show();
		public void Hide();
	}
}
