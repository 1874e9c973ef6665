/*
 * An immutable description of the scripted FTUE round: its skin, its round id and its daub alert
 * time, kept as the raw string it arrived as.
 */
namespace BB.Features.Ftue.Models
{
    public class FtueScriptedRound
    {
        public readonly FtueSkin Skin;
        public readonly int RoundId;
        public readonly string DaubAlertTime;

        public FtueScriptedRound(FtueSkin skin, int roundId, string daubAlertTime)
        {
            Skin = skin;
            RoundId = roundId;
            DaubAlertTime = daubAlertTime;
        }
    }
}
