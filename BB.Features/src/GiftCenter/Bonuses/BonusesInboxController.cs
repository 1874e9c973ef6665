/*
 * Inbox section for bonuses that keeps at most one child BonusViewsInboxController and replaces it
 * each time UpdateData gets new bonuses. Its own lifecycle hooks are empty, so all per-bonus work
 * happens in the child.
 */
using BB.Commands;
using BB.Features.Bonuses.Models;
using BB.Features.GiftCenter.InboxGifts;
using BB.Utils;
using Ioc;

namespace BB.Features.GiftCenter.Bonuses
{
	public class BonusesInboxController : ItemsInboxControllerBase
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private BonusViewsInboxController _bonusViewsInboxController;

		public BonusesInboxController(Parameters parameters, ICreateControllerCommand createControllerCommand) : base(parameters)
		{
			_createControllerCommand = createControllerCommand;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize() { }
		protected override void OnStart() { }
		protected override void OnStop() { }
		protected override void OnDispose() { }

		public void UpdateData(BonusModel[] bonuses)
		{
			// Null or empty input returns early, which keeps the current child and its items.
			if (bonuses.IsNullOrEmpty())
				return;

			// The old child is removed before the new one is created, so only one child adds items
			// to the shared InboxView.
			if (_bonusViewsInboxController != null)
				RemoveController(_bonusViewsInboxController, true);

			var parameters = new BonusViewsInboxController.Parameters(InboxView, bonuses);
			_bonusViewsInboxController = _createControllerCommand.CreateAndAddController<BonusViewsInboxController, BonusViewsInboxController.Parameters>(this, parameters);
		}
	}
}
