/*
 * Finds a mode id's position in the model's mode list and throws InvalidDataException when the id
 * is absent; for ids 10, 20, 30, id 20 gives index 1.
 */
using System.IO;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Bff.Common
{
	internal static class BffExtensions
	{
		internal static int GetModeIndex(this BffModel model, int modeId)
		{
			var modeIndex = model.Modes.IndexOf(m => m.ModeId == modeId);
			if (modeIndex == -1)
			{
				throw new InvalidDataException($"Mode with id: {modeId} does not exist!");
			}

			return modeIndex;
		}
	}
}
