/*
 * Card view contract shared by user cards: root node, square components, filling the squares from
 * a card model, event blocking, a blocking overlay and an appearing animation.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using BB.Assets;
    using BB.Features.Pvp.Duel.Communication.Models;

    using Monosyne.Scene.V3;

    internal interface IPvpCardView : IContentView
    {
        AbstractNode RootNode { get; }

        IPvpSquareComponent[] Squares { get; }

        void FillSquares(PvpCardModel card);

        void BlockEvents();

        void UnblockEvents();

        void ShowBlockingOverlay();

        void HideBlockingOverlay();

        void RunAppearingAnimation();
    }
}
