/*
 * Reports a joker opening as one custom instrumentation event named "joker" whose payload is
 * action "click".
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.Joker
{
	internal class JokerAnalytics : IJokerAnalytics
	{
		public JokerAnalytics(IGameInstrumentationFacade instrumentationFacade)
		{
			_instrumentationFacade = instrumentationFacade;
		}

		/// <summary>
		/// Each call builds a new payload dictionary.
		/// </summary>
		public void ReportJokerOpening() =>
			_instrumentationFacade.SendCustomEvent("joker",
				new Dictionary<string, object>
				{
					{
						"action", "click"
					}
				});

		private readonly IGameInstrumentationFacade _instrumentationFacade;
	}
}
