/*
 * User card view that adds the node to highlight to the shared card view contract.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using Monosyne.Scene.V3;

    internal interface IPvpUserCardView : IPvpCardView
    {
        AbstractNode CardNodeToHighlight { get; }
    }
}
