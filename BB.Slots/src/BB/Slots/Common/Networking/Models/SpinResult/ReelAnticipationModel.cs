/*
 * Anticipation for one reel: reel and cascade delays, symbols and an optional sound name;
 * PlaySound is true only when SoundName has non-whitespace text.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ReelAnticipationModel
    {
        public int ReelId;
        public int ReelDelay;
        public int CascadeDelay;
        public string SoundName;
        public AnticipationSymbolModel[] Symbols;

        public bool PlaySound => !string.IsNullOrWhiteSpace(SoundName);
    }
}
