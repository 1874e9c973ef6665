/*
 * The three kinds of pirate barrel: regular, super and fake.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models {
    public enum PirateBarrelType {
        Regular,
        Super,
        Fake
    }
}
