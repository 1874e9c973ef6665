namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Layout limits for a friend row, such as text lengths and the column that changes the tooltip
    /// direction.
    /// </summary>
    public interface INewFriendsCenterFriendTemplateViewConfig
    {
        int CityNameVisualLength { get; }
        int UserNameLength { get; }
        /// <summary>
        /// Column index at which the join tooltip switches its animation direction.
        /// </summary>
        int JoinRightDirectionColumnIndex { get; }
    }
}
