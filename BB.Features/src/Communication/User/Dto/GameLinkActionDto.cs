/*
 * Pairs a scene name with an asset name for an in-game link action.
 */
namespace BB.Features.Communication.User.Dto
{
    public class GameLinkActionDto
    {
        public string scene;
        public string asset;
    }
}
