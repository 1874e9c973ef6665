namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    /// <summary>
    /// Marker type for the optional inner view shown on the summary screen.
    /// </summary>
    partial interface ISecretKeyMiniGameInternalView : ISecretKeyMiniGameViewBase
    {

    }
}
