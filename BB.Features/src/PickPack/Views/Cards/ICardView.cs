/*
 * Base card view with a settable Index and an action that collects the card.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.PickPack.Views.Cards
{
    internal interface ICardView : IContentView
    {
        int Index { get; set; }
        AbstractAction GetCollectAction();
    }
}
