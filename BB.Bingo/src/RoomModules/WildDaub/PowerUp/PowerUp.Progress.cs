/*
 * Declares the two progress outcomes, Stoped and Expired.
 */
namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
    public enum ProgressResult {
        Stoped, Expired
    };
}
