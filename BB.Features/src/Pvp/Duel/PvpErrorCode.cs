namespace BB.Features.Pvp.Duel
{
    /// <summary>
    /// Named codes of the duel's <see cref="PvpErrorEvent"/>s; a view that cannot be created is 113005, as the other duel
    /// controllers raise it.
    /// </summary>
    internal static class PvpErrorCode
    {
        public const int BallPanelCannotBeCreated = 113005;
    }
}
