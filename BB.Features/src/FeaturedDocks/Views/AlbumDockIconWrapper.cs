/*
 * Refreshes an album dock icon from its item's badges when a view exists. The view is reset, then
 * each badge is applied in order: Expired, ExpiredIn and NewCounter go to the matching view call,
 * and any other type is ignored.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
	internal class AlbumDockIconWrapper : DockIconWrapperBase<IAlbumDockView>
	{
		public AlbumDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, IRemoteResourceLoader remoteResourceLoader) : base(root, item, iconComponent, remoteResourceLoader)
		{
		}

		protected override void UpdateInternal()
		{
			if (View != null)
			{
				View.Reset();
				foreach (Badge badge in Item.Badges)
				{
					switch (badge.Type)
					{
						case BadgeType.Expired:
							View.AsExpired();
							break;
						case BadgeType.ExpiredIn:
						{
							var expiredInBadge = badge.AsExpiredIn();
							View.AsExpiredIn(expiredInBadge.Time);
							break;
						}
						case BadgeType.NewCounter:
						{
							var newCounterBadge = badge.AsNewCounter();
							View.AsNewCounter(newCounterBadge.Amount);
							break;
						}
					}
				}
			}
		}
	}
}
