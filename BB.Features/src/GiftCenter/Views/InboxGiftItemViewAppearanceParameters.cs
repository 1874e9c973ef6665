/*
 * Holds the values SetClaimCreditsView reads to fill in the credits claim button.
 */
namespace BB.Features.GiftCenter.Views {
    public class InboxGiftItemViewAppearanceParameters {
        public int InitialCreditsAmount;
        public int FinalCreditsAmount;
        public bool HasOtherRewards;
        public string MultiplierText;
    }
}
