/*
 * Return-to-map event that carries city connection settings built from the given city id, with
 * "lobby" as the second argument.
 */
using BB.Features.Communication.City;
using BB.Features.Events.SidePanelEvents;

namespace BB.Features.DailyTournaments.Events
{
	public class OpenTournamentEvent : ReturnToMapEvent
	{
		public readonly CityConnectionSettings ConnectionSettings;

		public OpenTournamentEvent(int cityId)
		{
			ConnectionSettings = new CityConnectionSettings(cityId, "lobby");
		}
	}
}
