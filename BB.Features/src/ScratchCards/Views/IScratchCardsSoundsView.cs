/*
 * Sound calls for scratch cards; only the big-win sound takes arguments, a card number and an
 * entities count.
 */
using BB.Assets;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSoundsView : IContentView
    {
        void PlayScratchSound();
        void PlayRevealAllSound();
        void PlayProgressiveWinSound();
        void PlayBigWinSound(int cardNumber, int entitiesCount);
        void PlayWinSound();
        void PlayItemWinSound();
        void PlayGemWinSound();
    }
}
