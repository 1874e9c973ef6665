/*
 * Reports that a game was opened, tagged with its SaveUpGameSource.
 */
using BB.Features.SaveUpGame;

namespace BB.Features.HiddenObjects.Common.Communication.Analytics
{
	internal interface IHiddenObjectsAnalytics
	{
		void ReportOpenGame(SaveUpGameSource source);
	}
}
