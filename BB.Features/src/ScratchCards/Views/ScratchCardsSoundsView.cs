/*
 * Plays feature sounds by looking them up by id in this control's content through SoundUtils. Each
 * method is a fixed id, except the big-win sound, whose id is built from its arguments.
 */
using BB.Assets;
using BB.Features.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSoundsView : UiControl, IScratchCardsSoundsView
    {
        public ScratchCardsSoundsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public void PlayScratchSound()
        {
            SoundUtils.PlaySoundById(Content, "sound_scratch");
        }

        public void PlayRevealAllSound()
        {
            SoundUtils.PlaySoundById(Content, "sound_reveal_all");
        }

        public void PlayProgressiveWinSound()
        {
            SoundUtils.PlaySoundById(Content, "sound_match_small_win_progressive");
        }

        /// <summary>
        /// The id joins the card number and entity count. For example, card 2 with 3 entities plays
        /// "sound_match_big_win_card_2_3".
        /// </summary>
        public void PlayBigWinSound(int cardNumber, int entitiesCount)
        {
            SoundUtils.PlaySoundById(Content, $"sound_match_big_win_card_{cardNumber}_{entitiesCount}");
        }

        /// <summary>
        /// The three small-win sounds differ only by suffix: 1 for a plain win, 2 for a gem, 3 for
        /// an item.
        /// </summary>
        public void PlayWinSound()
        {
            SoundUtils.PlaySoundById(Content, "sound_match_small_win_1");
        }

        public void PlayGemWinSound()
        {
            SoundUtils.PlaySoundById(Content, "sound_match_small_win_2");
        }

        public void PlayItemWinSound()
        {
            SoundUtils.PlaySoundById(Content, "sound_match_small_win_3");
        }
    }
}
