/*
 * Copies deep link data from a check-updates response into the session's game info, converting it
 * to a model.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Processing
{
	public class DynamicCityUpdateProcessor : ICheckUpdatesResponseProcessor
	{
		private readonly GameSession _session;

		public DynamicCityUpdateProcessor(GameSession session)
		{
			_session = session;
		}

		public void Process(CheckUpdatesResponse response)
		{
			// A response without deep link data leaves the stored model unchanged.
			if (response.deeplink_data != null)
			{
				_session.GameInfo.DeeplinkDataModel = response.deeplink_data.ToModel();
			}
		}
	}
}
