/*
 * Client-side data for a mini pick game, restored or newly started, which adds the raw mini-game
 * frame to the shared pick game data.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;
using Newtonsoft.Json;

namespace BB.Slots.Features.PickGames.MiniGame.Common
{
    public class MiniPickGameRestoreData: PickGameRestoreData, IMiniPickGameData
    {
        public MiniGameFrameModel Frame { get; set; }
    }

    public class MiniPickGameStartData: PickGameStartData, IMiniPickGameData
    {
        public MiniGameFrameModel Frame { get; set; }
    }
}
