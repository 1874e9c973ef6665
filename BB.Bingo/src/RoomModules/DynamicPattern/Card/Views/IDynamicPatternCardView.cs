/*
 * Card view for dynamic patterns: it adds to the base card view per-tile setters by tile index,
 * blocker and reward settings given as strings, an extra zone mode, and characters added as views
 * and removed as nodes. It also exposes the card zone, the progress bar view and a character layer
 * position by index.
 */
using BB.Assets.Validation;
using BB.Bingo.RoomBasis.BingoCards.Card;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal interface IDynamicPatternCardView : ICardView
    {
        ControlNode CardZone { get; }
        IDynamicPatternCardProgressBarView CardProgressBarView { get; }

        [ContentUsage(IsEnabled = true)]
        void SetCardType(string type);

        [ContentUsage(IsEnabled = true)]
        void SetEmptyTileState(int tileIndex);

        [ContentUsage(IsEnabled = true)]
        void SetTileItemState(int tileIndex);

        [ContentUsage(IsEnabled = true)]
        void SetBlockerType(int tileIndex, string type);

        /// <summary>
        /// Reward mode is a string plus a boost flag, as on IDynamicPatternTileComponent.
        /// </summary>
        [ContentUsage(IsEnabled = true)]
        void SetRewardMode(int tileIndex, string mode, bool isBoostActive);

        [ContentUsage(IsEnabled = true)]
        void SetEmptyRewardState(int tileIndex);

        void SetExtraZoneMode(int modeIndex);

        [ContentUsage(IsEnabled = true)]
        void SetShowTrainState(int tileIndex);

        [ContentUsage(IsEnabled = true)]
        void AddCharacter(IDynamicPatternCharacterView character);

        /// <summary>
        /// Removal takes the bare node, such as IDynamicPatternCharacterView.Character, not the
        /// view given to AddCharacter.
        /// </summary>
        [ContentUsage(IsEnabled = true)]
        void RemoveCharacter(AbstractNode character);

        Vector2D GetCharacterLayerPosition(int index);
        void SetProgressBarView(IDynamicPatternCardProgressBarView view);
    }
}
