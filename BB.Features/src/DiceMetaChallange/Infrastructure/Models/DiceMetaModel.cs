/*
 * Pairs the maintenance popup flag with the minigame model. Both are public fields that can be
 * reassigned after construction.
 */
namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    internal class DiceMetaModel
    {
        public bool IsMaintanencePopUpActive;
        public DiceMetaMinigameModel MinigameModel;

        public DiceMetaModel(bool isMaintanencePopUpActive,
            DiceMetaMinigameModel minigameModel)
        {
            IsMaintanencePopUpActive = isMaintanencePopUpActive;
            MinigameModel = minigameModel;
        }
    }
}
