/*
 * Declares the inventory popup: a content view with a Unit result in which each tab button raises
 * its own event. It offers setters for the friend icon and the current tab, a token, and
 * placeholders for tab content and the avatar. It also has a fluent WithMode, an album tab added
 * from a content path, calls that show, hide or lock content, and a spinner returned as an
 * IDisposable.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;

namespace BB.Features.Inventory
{
	public interface IInventoryPopup : IContentViewWithResult<Unit>, ICancallable
	{
		public event Action UserInfoClicked;
		public event Action CityPostcardsClicked;
		public event Action CustomDaubersClicked;
		public event Action AvatarFramesClicked;
		public event Action AchievementsClicked;
		public event Action AlbumClicked;

		public bool FriendIconVisible { set; }
		public CancellationToken Token { get; }
		public ContainerNode TabPlaceholder { get; }
		public InventoryTab InventoryTab { set; }
		public ContainerNode UserAvatarPlaceholder { get; }

		public IInventoryPopup WithMode(InventoryMode mode);

		public void AddAlbumTab(string buttonContentPath);

		public IDisposable ShowSpinner();
		public void ShowContent();
		public void HideContent();

		public void LockInventory();
	}
}
