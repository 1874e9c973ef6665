/*
 * Asks for the level animation; IsLevelEntering is true when the level opens and false when
 * HiddenObjectsSagaAnimator plays it back.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class HiddenObjectsShowLevelAnimationRequest : ExecutionRequest
    {
        public readonly bool IsLevelEntering;

        public HiddenObjectsShowLevelAnimationRequest(bool isLevelEntering)
        {
            IsLevelEntering = isLevelEntering;
        }
    }
}
