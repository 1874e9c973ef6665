/*
 * Shows the wheel of offers for a city and then processes its result. Both steps run only when the
 * provider's wheel is active and has a valid result.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.WheelOfOffers.Infra
{
	public class WheelOfOffersShowCommand : IWheelOfOffersShowCommand
	{
		private readonly IWheelOfOffersDisplayWheelAndPopupCommand _displayCommand;
		private readonly IWheelOfOffersProcessResultCommand _processResultCommand;
		private readonly IWheelOfOffersDataProvider _dataProvider;

		public WheelOfOffersShowCommand(IWheelOfOffersDataProvider dataProvider,
			IWheelOfOffersDisplayWheelAndPopupCommand displayCommand,
			IWheelOfOffersProcessResultCommand processResultCommand)
		{
			_displayCommand = displayCommand;
			_processResultCommand = processResultCommand;
			_dataProvider = dataProvider;
		}

		public async Task ExecuteAsync(ControllerBase parent, int cityId, IViewContext viewContext)
		{
			var woo = _dataProvider.WheelOfOffers;
			// The null check on WheelResult must come before IsValid. An inactive or invalid wheel
			// makes this a no-op.
			if (woo.IsActive && woo.WheelResult != null && woo.WheelResult.IsValid)
			{
				var wooResults = await _displayCommand.ExecuteAsync(parent, cityId, viewContext);
				// None means the display produced nothing to act on, so result processing is
				// skipped.
				if (wooResults != WheelOfOfferResultParams.None)
				{
					await _processResultCommand.ExecuteAsync(parent, wooResults, viewContext);
				}
			}
		}
	}
}
