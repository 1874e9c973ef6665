/*
 * Base for the inbox child controllers. It unpacks a Parameters object into the shared inbox view
 * and gift center service, which subclasses use to add their items during a refresh.
 */
using BB.Controllers;
using BB.Features.GiftCenter.Views;
using JetBrains.Annotations;

namespace BB.Features.GiftCenter.InboxGifts {
	[UsedImplicitly]
	public abstract class ItemsInboxControllerBase : ControllerBase {
		public class Parameters {
			public readonly IInboxView InboxView;
			public readonly GiftCenterService GiftCenterService;

			public Parameters(IInboxView inboxView, GiftCenterService giftCenterService) {
				InboxView = inboxView;
				GiftCenterService = giftCenterService;
			}
		}

		protected readonly IInboxView InboxView;
		protected readonly GiftCenterService GiftCenterService;

		protected ItemsInboxControllerBase(Parameters parameters) {
			InboxView = parameters.InboxView;
			GiftCenterService = parameters.GiftCenterService;
		}
	}
}
