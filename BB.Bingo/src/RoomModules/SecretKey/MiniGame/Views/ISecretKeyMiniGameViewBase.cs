using BB.Assets;

namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    /// <summary>
    /// What the secret key mini game's layered views share: a content view.
    /// </summary>
    internal interface ISecretKeyMiniGameViewBase : IContentView
    {
    }
}
