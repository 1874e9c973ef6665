/*
 * Contract that switches a ladder fire effect between normal and strong power.
 */
namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public interface IHammerLadderFireComponent
    {
        void SetPowerNormal();
        void SetPowerStrong();
    }
}
