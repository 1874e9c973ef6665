/*
 * Binds FriendViewModel data to FriendItem views. It gives the binding a pooled scroll-item cache
 * whose FriendItem pool creates items through the UI factory.
 */
namespace BB.Features.GiftCenter.Bindings
{
	using BB.Assets;
	using BB.Features.GiftCenter.Models;
	using BB.Features.GiftCenter.Views;
	using BB.UI.ModelView;
	using DataViewBinding = BB.UI.ModelView.DataViewBinding;

	using Core.Utils;

	using Monosyne.MVC;

	public class FriendGiftBinding : DataViewBinding
	{
		public FriendGiftBinding(IUiFactory uiFactory, int friendsPerRow)
		{
			Bind<FriendViewModel, FriendItem>();
			Cache = CreateScrollItemCache(uiFactory, friendsPerRow);
		}
		private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory, int friendsPerRow)
		{
			var cache = new PooledScrollItemCache();
			// The pool's second argument is four rows' worth of items; for example, 5 friends per
			// row gives 20.
			cache.RegisterPool<FriendItem>(new ObjectPool<IScrollItem>(() => uiFactory.Create<FriendItem>(true), friendsPerRow * 4));
			return cache;
		}
	}
}
