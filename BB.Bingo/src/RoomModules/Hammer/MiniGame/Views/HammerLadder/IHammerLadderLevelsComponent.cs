/*
 * Contract for the ladder levels, looked up by index, with a call that hides the big-win level.
 */
namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public interface IHammerLadderLevelsComponent
    {
        IHammerLadderLevelComponent GetLevelByIndex(int levelIndex);

        void HideBigWinLevel();
    }
}
