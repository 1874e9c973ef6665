/*
 * Groups the optional per-step context objects. Either field is null when the server sent no data
 * for that step, so readers must check before use.
 */
namespace BB.Features.Ftue.Models
{
    public class FtueStepsContext
    {
        public readonly FtueFingerOnFirstMilestoneCities FingerOnFirstMilestoneCities;
        public readonly FtueScriptedRound ScriptedRound;

        public FtueStepsContext(
            FtueFingerOnFirstMilestoneCities fingerOnFirstMilestoneCities,
            FtueScriptedRound scriptedRound)
        {
            FingerOnFirstMilestoneCities = fingerOnFirstMilestoneCities;
            ScriptedRound = scriptedRound;
        }
    }
}
