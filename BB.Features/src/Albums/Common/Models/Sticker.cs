/*
 * A sticker held by the user: the id is fixed at construction, while the new flag and owned amount
 * can change later.
 */
namespace BB.Features.Albums.Common.Models
{
    public class Sticker
    {
        #region Fields

        public readonly int Id;
        public bool IsNew;
        public long Amount;

        #endregion

        #region Constructors

        public Sticker(int id, bool isNew, long amount)
        {
            Id = id;
            IsNew = isNew;
            Amount = amount;
        }

        #endregion
    }
}
