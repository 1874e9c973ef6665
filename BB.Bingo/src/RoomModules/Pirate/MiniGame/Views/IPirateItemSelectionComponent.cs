/*
 * One selectable item in the pick mini-game. It wraps an ItemSelection and a reward placeholder
 * node, offers async picks for a normal reward or a map piece, highlights items and reveals them.
 * It takes map piece, single or plural rewards.
 */
using BB.Bingo.Common.Managers.Picks;
using BB.Assets;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateItemSelectionComponent {
        ItemSelection ItemSelection { get; }

        AbstractNode RewardPlaceholder { get; }

        Task PickAsync();
        Task PickMapPieceAsync();
        void Highlight();
        void HighlightPicked();
        void Reveal();
        void SetMapPieceReward(IPirateMapPieceView mapPieceView);
        void RemoveMapPieceReward();
        void SetSingleReward(IContentView rewardView);
        /// <summary>
        /// Unlike SetSingleReward, the plural variant also takes a description string shown with
        /// the reward view.
        /// </summary>
        void SetPluralReward(IContentView rewardView, string rewardDescription);
    }
}
