/*
 * Declares disable and enable calls alongside matching disabled and enabled events.
 */
using System;

namespace BB.Features.FeaturedSystem.AlertSpot
{
	public interface IAlertSpotManager
	{
		event Action AlertSpotDisabled;
		event Action AlertSpotEnabled;

		void DisableAlertSpot();
		void EnableAlertSpot();
	}
}
