/*
 * Builds an action that throws dice and an action that removes the thrown dice. Both work against
 * the minigame view and the throwing dice views. The dice values and their views are passed as two
 * separate NotNull read-only lists.
 */
using System.Collections.Generic;
using BB.Features.DiceMetaChallange.Minigame.Views;
using JetBrains.Annotations;
using Monosyne.Actions;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal interface IDicesAnimator
    {
        AbstractAction GetThrowDicesAction(
            [NotNull] IReadOnlyList<int> dices,
            [NotNull] IDiceMetaMiniGameView miniGameView,
            [NotNull] IReadOnlyList<IThrowingDiceView> thrownDiceViews
        );

        AbstractAction RemoveThrownDicesAction(
            [NotNull] IDiceMetaMiniGameView miniGameView,
            [NotNull] IReadOnlyList<IThrowingDiceView> thrownDiceViews
        );
    }
}
