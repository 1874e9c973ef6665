/*
 * Plain data holder for an inflow animation's settings: fade-out and fly durations in
 * milliseconds, a final scale and a fly curve value.
 */
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal class PlayerTournamentBingoInflowAnimationConfig
    {
        public int FadeOutDurationMs;
        public int FlyDurationMs;
        public float FinalScale;
        public float FlyCurve;
    }
}
