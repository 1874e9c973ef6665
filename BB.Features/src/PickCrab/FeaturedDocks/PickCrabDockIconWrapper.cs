/*
 * Applies each badge on the dock item to the PickCrab dock view, one call per badge in list order.
 * An expired badge shows the expired state, an expiring badge starts a countdown to its time, and
 * a data badge shows the event symbols balance. Other badge types are ignored.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.PickCrab.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.FeaturedDocks
{
	class PickCrabDockIconWrapper : LockableDockIconWrapper<IPickCrabDockView>
	{
		public PickCrabDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, IRemoteResourceLoader remoteResourceLoader)
			: base(root, item, iconComponent, remoteResourceLoader) 
		{
		}

		protected override void UpdateInternal()
		{
			foreach (var badge in Item.Badges)
			{
				switch (badge.Type)
				{
					case CardInfo.BadgeType.Expired:
						View.ShowExpired();
						break;
					case CardInfo.BadgeType.ExpiredIn:
						View.ShowExpiredIn(badge.AsExpiredIn().Time);
						break;
					case CardInfo.BadgeType.Data:
						var data = badge.AsDataBadge<PickCrabBadgeDataModel>().Data;
						View.ShowBalance(data.EventSymbolsBalance);
						break;
				}
			}
		}
	}
}
