/*
 * Reel spin timing and layout settings; MiniGameModel holds one instance for mobile and one for
 * non-mobile.
 */
namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
    public class MiniGameBehaviourModel
    {
        public int SpinDuration;
        public int SpinSpeed;
        public int StopDelay;
        public int OvershootValue;
        public int OvershootTime;
        public int SnapbackTime;
        public int AutospinDelay;
        
        public int ReelsCount;
        public int SymbolsCount;
        public string[] ReelStrip;
    }
}
