namespace BB.Features.City.Models
{
    public enum CollectionType
    {
        /// <summary>
        /// Values start at 1, so a zero value matches no member.
        /// </summary>
        Card = 1,
        Puzzle = 2,
    }
}
