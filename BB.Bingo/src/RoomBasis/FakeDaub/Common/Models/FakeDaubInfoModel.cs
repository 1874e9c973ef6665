/*
 * Immutable snapshot of fake-daub settings: whether undaubing is allowed and its timeout in
 * milliseconds, with a shared Inactive instance used as the default.
 */
namespace BB.Bingo.RoomBasis.FakeDaub.Common.Models
{
    internal class FakeDaubInfoModel
    {
        public static readonly FakeDaubInfoModel Inactive = new FakeDaubInfoModel(false, 0);
        
        public readonly bool IsUndaubActive;
        public readonly int UndaubTimeoutMs;

        public FakeDaubInfoModel(bool isUndaubActive, int undaubTimeoutMs)
        {
            IsUndaubActive = isUndaubActive;
            UndaubTimeoutMs = undaubTimeoutMs;
        }
    }
}
