/*
 * Carries the scatter game type and its frame model for starting a scatter pick game and for
 * restoring one. The two classes share these members through IScatterPickGameData.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.PickGames.ScatterGame.Common
{
	public class ScatterPickGameRestoreData : PickGameRestoreData, IScatterPickGameData
	{
		public ScatterGameType Type { get; set; }
		public ScatterGameFrameModel Frame { get; set; }
	}

    public class ScatterPickGameStartData : PickGameStartData, IScatterPickGameData
    {
        public ScatterGameType Type { get; set; }
        public ScatterGameFrameModel Frame { get; set; }
    }
}
