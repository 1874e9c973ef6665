/*
 * Reports the daily tournament room module as a plug-in. Its active flag is read live from the
 * current session's city, so each Collect reflects the city at that moment, and the city module
 * data passed to Collect is not read.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DailyTournaments.Common
{
	internal class DailyTournamentsInfoProvider : IModuleInfoProvider, IModuleCollector
	{
		public bool IsActive => _bingoSession.City.Tournament;
		public string Id => "Tournament";
		public ModuleType Type => ModuleType.PlugIn;

		private readonly IBingoSession _bingoSession;

		public DailyTournamentsInfoProvider(IBingoSession bingoSession)
		{
			_bingoSession = bingoSession;
		}

		public CollectResult Collect(CityModuleDto data)
		{
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
