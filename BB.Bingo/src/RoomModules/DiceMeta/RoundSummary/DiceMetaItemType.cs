/*
 * Grades of dice meta item, numbered 0 to 3 from Normal up to Mega.
 */
namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary
{
    public enum DiceMetaItemType
    {
        Normal = 0,
        Big,
        Super,
        Mega
    }
}
