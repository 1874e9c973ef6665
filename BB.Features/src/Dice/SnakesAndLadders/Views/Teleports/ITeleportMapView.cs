/*
 * Finds a teleport scene of the requested type that suits a required height, reporting success
 * through a Try pattern. It can also compute the scale for a scene.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Dice.SnakesAndLadders.Views.Teleports
{
    internal interface ITeleportMapView : IContentView, IDisposableOwner
    {
        bool TryFindSuitableTeleportView(float requiredHeight, TeleportType type, out string teleportViewScene);
        float CalculateSceneScale(float requiredHeight, string scene);
    }
}
