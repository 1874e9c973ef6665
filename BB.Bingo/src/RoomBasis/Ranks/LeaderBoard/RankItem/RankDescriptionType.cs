/*
 * Lists rank description styles with explicit values from 0 to 9, so the stored numbers stay the
 * same if members are reordered.
 */
namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    public enum RankDescriptionType
    {
        Default = 0,
        Grey = 1,
        Set = 2,
        SetAnimated = 3,
        Bff = 4,
        Get = 5,
        GetOperationIsAllowed = 6,
        Level = 7,
        Light = 8,
        Regular = 9
    }
}
