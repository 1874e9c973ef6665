/*
 * Plays daub-by-color animations as awaitable tasks, and every method takes a CancellationToken so
 * a caller can abandon a sequence. The caller hands in the views to draw on: the side bar view,
 * and either one bingo card or a list of cards.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using Monosyne;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal interface IDaubByColorAnimator
    {
        Task ShowDaubAnimAsync(int creatureTypeId, int creatureId, IReadOnlyList<DaubByColorDaubModel> daubs, IDaubByColorRoundSideBarView sideBarView, IBingoCard card, CancellationToken token);
        Task ShowIncreaseProgressAsync(DaubByColorCreatureProgressModel progressModel, IDaubByColorRoundSideBarView sideBarView, CancellationToken token);
        /// <summary>
        /// selectedModeIndex is passed along with the modifiers, and the views factory's
        /// CreateFlyEffectViewsAsync takes a matching selectedMode argument.
        /// </summary>
        Task ShowThrowEffectAsync(int creatureTypeId, int creatureId, IReadOnlyList<DaubByColorModifierModel> modifies, IDaubByColorRoundSideBarView sideBarView, IBingoCard card, int selectedModeIndex, CancellationToken token);
        Task ShowReleaseEffectAsync(IReadOnlyList<DaubByColorReleasedModifierModel> releasedModifiers, IBingoCard card, CancellationToken token);
        /// <summary>
        /// Unlike the other methods, this one spans several cards and takes an IFramePulse. Its
        /// tile views have the type that CreateTileEffectAnimViewsAsync returns.
        /// </summary>
        Task ShowTileEffectAsync(IReadOnlyList<DaubByColorDaubedCellModel> cells, IReadOnlyList<IDaubByColorTileEffectAnimView> tileEffectAnimViews, IReadOnlyList<IBingoCard> cards, int creatureTypeId, IFramePulse framePulse, CancellationToken token);
    }
}
