/*
 * Reports a mode upgrade as a custom instrumentation event named by the given feature, carrying
 * the fixed action moving_to_higher_mode plus the caller's indication value.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Bingo.RoomBasis.Bff.Common
{
	internal class BffAnalytics : IBffAnalytics
	{
		private readonly IGameInstrumentationFacade _instrumentationFacade;

		public BffAnalytics(IGameInstrumentationFacade instrumentationFacade)
		{
			_instrumentationFacade = instrumentationFacade;
		}

		public void SendModeUpgraded(int indication, string feature)
		{
			_instrumentationFacade.SendCustomEvent(feature,
			                                       new Dictionary<string, object> {{"action", "moving_to_higher_mode"}, {"indication", indication}});
		}
	}
}
