/*
 * Creates the square components for a card from the card's root node and its model, and returns
 * them as an array.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    using BB.Features.Pvp.Duel.Communication.Models;
    using BB.Features.Pvp.Duel.Modules.Cards.Views;

    using Monosyne.Scene.V3;

    internal interface IPvpSquareComponentsFactory
    {
        IPvpSquareComponent[] CreateSquares(AbstractNode cardRootNode, PvpCardModel cardModel);
    }
}
