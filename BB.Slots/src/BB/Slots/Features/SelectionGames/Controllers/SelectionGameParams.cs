/*
 * Parameter bag handed to a selection game controller when a registration creates it.
 */
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.SelectionGames.Controllers
{
	internal class SelectionGameParams
	{
		public int CityId;
		public int GameIndex;
		public bool IsRestore;
		public SlotModule Module;
		public PickGameData Data;
	}
}
